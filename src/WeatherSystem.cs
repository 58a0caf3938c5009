using UnityEngine;

/// <summary>
/// Day or night of the race scene. The replay sets it per recorded highlight, the recorder reads
/// it, and FishManager asks for it to be applied again when the fishes come on. Its children
/// named "Day" and "Night" (lights, sky) are shown for the current state.
/// </summary>
public class WeatherSystem : MonoBehaviour
{
    public static WeatherSystem instance;

    public bool isNight;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        CheckAllStatus();
    }

    public void SetDayOrNight(bool _isNight)
    {
        isNight = _isNight;
        CheckAllStatus();
    }

    /// <summary>Applies the current state to everything it drives.</summary>
    public void CheckAllStatus()
    {
        foreach (Transform child in transform)
        {
            if (child.name == "Day")
            {
                child.gameObject.SetActive(!isNight);
            }
            else if (child.name == "Night")
            {
                child.gameObject.SetActive(isNight);
            }
        }
    }
}
