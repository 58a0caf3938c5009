using UnityEngine;

/// <summary>
/// Shakes the RPG camera it sits on: ShakeFor(seconds, magnitude) jolts it by up to magnitude / 1000
/// units each frame for that long, on top of where the RPG model places it.
/// </summary>
public class ShakeRPGCamera : MonoBehaviour
{
    static ShakeRPGCamera instance;
    public float timeLeft, magnitude;
    Vector3 offset;

    void Awake()
    {
        instance = this;
    }

    public static void ShakeFor(float seconds, float magnitude)
    {
        if (instance == null)
        {
            return;
        }
        instance.timeLeft = seconds;
        instance.magnitude = magnitude;
    }

    void LateUpdate()
    {
        transform.localPosition -= offset;
        offset = Vector3.zero;
        if (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            offset = Random.insideUnitSphere * magnitude / 1000f;
            transform.localPosition += offset;
        }
    }
}
