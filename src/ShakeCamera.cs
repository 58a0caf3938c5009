/*
 * Jitters this object's local position and rotation while a shake is active, with the rate and
 * size scaled by the player's speed. Other code reaches it through the static instance set in
 * Awake and toggles it with BeginShake and EndShake.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour {
    public static ShakeCamera instance;

    // 震动程度  
    private const float shakeLevel = 1f;

    // 震动幅度  
    private const float shakeDelta = 0.0001f;

    bool isshakeCamera = false;
    float fps;
    private void Awake() {
        instance = this;
        Settings();
    }
    private void Settings() {
    }
    private void Start() {
    }
    float frameTime = 0.03f;
    public void BeginShake(float _shakeFps = 100) {
        isshakeCamera = true;
        fps = _shakeFps;
        // Starting at 0.03 lets the first jitter fire at once whenever the shake rate is above
        // about 33 per second.
        frameTime = 0.03f;
    }
    public void EndShake() {
        // The camera returns to its rest pose under the rig: no offset, no tilt.
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        isshakeCamera = false;
    }
    private void Update() {
        UpdateShakeCamera();
    }
    float speed;
    const float speedMax = 10f;
    void UpdateShakeCamera() {
        if (isshakeCamera) {
            speed = GameManager.instance.GetPlayer().velocityMagnitude;
            // Below speed 1 the object keeps its last offset rather than returning to rest.
            if (speed < 1) {
                return;
            }
            // 利用fps帧率随机生成-1到1的偏移量  
            float curShakeFps = fps * Mathf.Clamp(speed, 0, speedMax) / speedMax;
            // At fps 100 and speed 5, the rate is 100 × 5 / 10 = 50, giving a new offset every
            // 0.02 s. That offset is at most 50 × 0.0001 = 0.005 units per axis, and the tilt is
            // 50 times that, 0.25 degrees.
            frameTime += Time.deltaTime;
            if (frameTime > 1 / curShakeFps) {
                frameTime = 0;
                transform.localPosition = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * shakeDelta * shakeLevel * curShakeFps;
                transform.localEulerAngles = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * shakeDelta * 50 * shakeLevel * curShakeFps;
            }
        }
    }
}
