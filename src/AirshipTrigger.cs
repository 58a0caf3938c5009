using UnityEngine;

public class AirshipTrigger : MonoBehaviour
{
    public bool switchAirships;

    void OnTriggerEnter(Collider other)
    {
        if (AirshipManager.instance == null)
        {
            return;
        }


        AirshipManager.instance.switchAirships = switchAirships;
    }


}
