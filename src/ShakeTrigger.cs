using UnityEngine;

public class ShakeTrigger : MonoBehaviour {
    public RoadModeInfo roadModeInfo;
    private void Awake() {
        // In recorder mode the component is disabled. Trigger callbacks ignore enabled, so the
        // messages are still sent.
        if (Global.isRecorderMode) {
            enabled = false;
        }
    }
    void OnTriggerEnter(Collider other) {

        if (GameManager.instance == null) {
            return;
        }
        if (GameManager.instance.player_exerciseType == ExerciseType.Riding)
            other.SendMessageUpwards("StartShake", roadModeInfo, SendMessageOptions.DontRequireReceiver);
    }
    void OnTriggerExit(Collider other) {

        if (GameManager.instance == null) {
            return;
        }
        if (GameManager.instance.player_exerciseType == ExerciseType.Riding)
            other.SendMessageUpwards("EndShake", SendMessageOptions.DontRequireReceiver);
    }

}
