/*
 * Turns trigger entry and exit into StartShake and EndShake messages sent up the other collider's
 * hierarchy, the first carrying roadModeInfo. This happens only while a GameManager exists and the
 * player's exercise type is Riding.
 */
using UnityEngine;

public class ShakeTrigger : MonoBehaviour {
    public RoadModeInfo roadModeInfo;
    private void Awake() {
        // In recorder mode the component is disabled. Trigger callbacks ignore enabled, so they
        // check it themselves.
        if (Global.isRecorderMode) {
            enabled = false;
        }
    }
    void OnTriggerEnter(Collider other) {

        if (GameManager.instance == null || !enabled) {
            return;
        }
        // DontRequireReceiver lets hierarchies without the handler pass without an error.
        if (GameManager.instance.player_exerciseType == ExerciseType.Riding)
            other.SendMessageUpwards("StartShake", roadModeInfo, SendMessageOptions.DontRequireReceiver);
    }
    void OnTriggerExit(Collider other) {

        if (GameManager.instance == null || !enabled) {
            return;
        }
        if (GameManager.instance.player_exerciseType == ExerciseType.Riding)
            other.SendMessageUpwards("EndShake", SendMessageOptions.DontRequireReceiver);
    }

}
