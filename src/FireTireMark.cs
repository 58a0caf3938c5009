/*
 * Keeps at most one fire tire mark per object. FireLaunch creates it through EffectSystem only
 * when none is held, and FireQuench sends it Stop with a value of 2 and drops the reference.
 */
using UnityEngine;

public class FireTireMark : MonoBehaviour
{
    private GameObject fireTireMark;

    public void FireLaunch()
    {
        if (fireTireMark != null) { return; }
        fireTireMark = EffectSystem.instance.CreateFireTireMark(transform);
    }
    public void FireQuench()
    {
        if (fireTireMark == null) { return; }
        fireTireMark.SendMessage("Stop", 2f, SendMessageOptions.DontRequireReceiver);
        // Clearing the reference lets a later FireLaunch create a fresh mark while the old one
        // handles Stop on its own.
        fireTireMark = null;
    }
}
