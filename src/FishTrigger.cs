using UnityEngine;

public class FishTrigger : MonoBehaviour
{
    public bool switchFishes;

    void OnTriggerEnter(Collider other)
    {
        if (FishManager.instance == null)
        {
            return;
        }


        FishManager.instance.SetFishesSwitch(switchFishes);
    }


}
