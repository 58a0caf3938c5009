using UnityEngine;

/// <summary>
/// Orbits this object (the winner's camera) around CenObj about the world up axis, facing it.
/// </summary>
public class RotateAround : MonoBehaviour
{
    public Transform CenObj;

    const float speed = 30f;	//度/秒

    void Update()
    {
        if (CenObj == null)
        {
            return;
        }
        transform.position = Mars.Tools.RotateRound(transform.position, CenObj.position, Vector3.up, speed * Time.deltaTime);
        transform.LookAt(CenObj);
    }
}
