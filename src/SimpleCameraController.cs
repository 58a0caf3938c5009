/*
 * Drives a free-flying camera from touch input. Each frame, rotation input adjusts a target
 * state's yaw and pitch, and movement input is scaled by time, Shift and boost, then applied along
 * the camera's facing. A second, interpolating state eases toward the target at a
 * frame-rate-independent rate and is written to the transform. OnEnable copies the transform into
 * both states so enabling the component causes no jump. The keyboard and mouse handlers are kept
 * beside the touch ones, and the area wrapper methods route to the mobile ones.
 */
using UnityEngine;
public class SimpleCameraController : MonoBehaviour {
    Vector2 screenSize;

    Vector2 center;
    Vector2 leftCenter;
    Vector2 rightCenter;
    float rightAreaMax;
    /// <summary>
    /// Keeps Euler angles and world position as separate floats so each can be lerped component by
    /// component.
    /// </summary>
    private class CameraState {
        public float yaw;
        public float pitch;
        public float roll;
        public float x;
        public float y;
        public float z;

        public void SetFromTransform(Transform t) {
            pitch = t.eulerAngles.x;
            yaw = t.eulerAngles.y;
            roll = t.eulerAngles.z;
            x = t.position.x;
            y = t.position.y;
            z = t.position.z;
        }

        public void Translate(Vector3 translation) {
            // The translation is given in camera-local axes, so forward moves along the direction
            // the camera faces.
            Vector3 rotatedTranslation = Quaternion.Euler(pitch, yaw, roll) * translation;

            x += rotatedTranslation.x;
            y += rotatedTranslation.y;
            z += rotatedTranslation.z;
        }

        public void LerpTowards(CameraState target, float positionLerpPct, float rotationLerpPct) {
            yaw = Mathf.Lerp(yaw, target.yaw, rotationLerpPct);
            pitch = Mathf.Lerp(pitch, target.pitch, rotationLerpPct);
            roll = Mathf.Lerp(roll, target.roll, rotationLerpPct);

            x = Mathf.Lerp(x, target.x, positionLerpPct);
            y = Mathf.Lerp(y, target.y, positionLerpPct);
            z = Mathf.Lerp(z, target.z, positionLerpPct);
        }

        public void UpdateTransform(Transform t) {
            t.eulerAngles = new Vector3(pitch, yaw, roll);
            t.position = new Vector3(x, y, z);
        }
    }

    CameraState m_TargetCameraState = new CameraState();
    CameraState m_InterpolatingCameraState = new CameraState();

    [Header("Movement Settings 移动设置")]
    [Tooltip("Exponential boost factor on translation, controllable by mouse wheel. 平移的指数增强因子，可通过鼠标滚轮控制。")]
    public float boost = 3.5f;

    [Tooltip("Time it takes to interpolate camera position 99% of the way to the target. 将相机位置插值到目标位置99%所需的时间。")]
    [Range(0.001f, 1f)]
    public float positionLerpTime = 0.2f;

    [Header("Rotation Settings 旋转设定")]
    [Tooltip("X = Change in mouse position. 改变鼠标位置。\nY = Multiplicative factor for camera rotation. 相机旋转的乘性因子。")]
    public AnimationCurve mouseSensitivityCurve = new AnimationCurve(new Keyframe(0f, 0.5f, 0f, 5f), new Keyframe(1f, 2.5f, 0f, 0f));

    [Tooltip("Whether or not to invert our Y axis for mouse input to rotation. 是否将鼠标输入的Y轴反转为旋转。")]
    public bool invertY = false;

    [Tooltip("Time it takes to interpolate camera rotation 99% of the way to the target. 插值相机旋转99%到目标所需的时间。")]
    [Range(0.001f, 1f)]
    public float rotationLerpTime = 0.01f;

    /// <summary>
    /// Uses integer division of the screen height: 1080 gives a dead-zone radius of 270.
    /// </summary>
    float leftValidDis = Screen.height / 4;
    private void Awake() {
        Settings();
    }
    private void Settings() {
        screenSize = new Vector2(Screen.width, Screen.height);
        center = new Vector2(Screen.width / 2, Screen.height / 2);
        leftCenter = new Vector2(Screen.width / 4, Screen.height / 2);
        rightCenter = new Vector2(Screen.width * 3 / 4, Screen.height / 2);
        rightAreaMax = Screen.height / 4f;
    }
    private void Start() {
        Init();
    }
    private void Init() {
        // Detaching keeps the world position, so later movement is no longer carried by a former
        // parent.
        this.transform.parent = null;
    }
    /// <summary>
    /// Both states start equal to the current pose, so the first interpolation has nothing to catch
    /// up.
    /// </summary>
    void OnEnable() {
        m_TargetCameraState.SetFromTransform(this.transform);
        m_InterpolatingCameraState.SetFromTransform(this.transform);
    }
    Vector3 GetInputTranslationDirectionForLeftArea() {
        return GetInputTranslationDirectionForLeftAreaForMobile();
    }
    Vector3 GetInputTranslationDirectionForLeftAreaForWindows() {
        Vector3 direction = new Vector3();
        if (Input.GetKey(KeyCode.W)) {
            direction += Vector3.forward;
        }
        if (Input.GetKey(KeyCode.S)) {
            direction += Vector3.back;
        }
        if (Input.GetKey(KeyCode.A)) {
            direction += Vector3.left;
        }
        if (Input.GetKey(KeyCode.D)) {
            direction += Vector3.right;
        }
        if (Input.GetKey(KeyCode.Q)) {
            direction += Vector3.down;
        }
        if (Input.GetKey(KeyCode.E)) {
            direction += Vector3.up;
        }
        return direction;
    }
    /// <summary>
    /// 移动平台-更新左侧区域连续更新每帧变换方向
    /// </summary>
    /// <returns></returns>
    Vector3 GetInputTranslationDirectionForLeftAreaForMobile() {
        bool isLeft = false;
        Vector3 direction = new Vector3();
        // A single finger moving more than 1 pixel in a frame yields right/left and up/down;
        // vertical movement, not forward, comes from this gesture.
        if (Input.touchCount == 1) {
            //上下左右
            var deltaX = Input.GetTouch(0).deltaPosition.x;
            if (deltaX > 1) {
                direction += Vector3.right;
            } else if (deltaX < -1) {
                direction += Vector3.left;
            }
            var deltaY = Input.GetTouch(0).deltaPosition.y;
            if (deltaY > 1) {
                direction += Vector3.up;
            } else if (deltaY < -1) {
                direction += Vector3.down;
            }
        }
        else if (Input.touchCount == 2) {
            foreach (var t in Input.touches) {
                if (t.position.x < Screen.width / 2 && !isLeft) {
                    var pos = t.position - leftCenter;
                    // The stick is read relative to leftCenter. With height 1080 (radius 270), a
                    // touch 300 to the right moves right. A touch at (200, 200) is about 283 away
                    // but exceeds 270 on neither axis, so it gives no movement.
                    if (pos.magnitude > leftValidDis) {
                        if (pos.x > leftValidDis) {
                            direction += Vector3.right;
                        } else if (pos.x < -leftValidDis) {
                            direction += Vector3.left;
                        }
                        if (pos.y > leftValidDis) {
                            direction += Vector3.forward;
                        } else if (pos.y < -leftValidDis) {
                            direction += Vector3.back;
                        }
                    }

                    // Only the first touch on the left half is read.
                    isLeft = true;

                }
            }
        }

        return direction;
    }
    void GetInputTranslationDirectionForRightArea() {
        GetInputTranslationDirectionForRightAreaForMobile();
    }
    void GetInputTranslationDirectionForRightAreaForWindows() {
        // The cursor is locked while the right mouse button is held and released again on button
        // up.
        if (Input.GetMouseButtonDown(1)) {
            Cursor.lockState = CursorLockMode.Locked;
        }

        if (Input.GetMouseButtonUp(1)) {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        if (Input.GetMouseButton(1)) {
            // The mouse movement this frame, times the axis sensitivity.
            Vector2 mouseinputdelta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y") * (invertY ? 1 : -1));

            // The curve maps how far the input moved to a rotation multiplier.
            float mouseSensitivityFactor = mouseSensitivityCurve.Evaluate(mouseinputdelta.magnitude);

            m_TargetCameraState.yaw += mouseinputdelta.x * mouseSensitivityFactor;
            m_TargetCameraState.pitch += mouseinputdelta.y * mouseSensitivityFactor;
        }
    }
    /// <summary>
    /// 移动平台-更新右侧区域连续更新每帧变换方向
    /// </summary>
    /// <returns></returns>
    void GetInputTranslationDirectionForRightAreaForMobile() {
        if (Input.touchCount == 2) {//视角角度调整
            bool isRight = false;
            foreach (var t in Input.touches) {
                if (t.position.x > Screen.width / 2 && !isRight) {
                    var pos = t.position - rightCenter;

                    // Acts like a joystick: the offset is clamped and normalized to −1..1 and
                    // added once per frame. With rightAreaMax 270, a touch 135 right of centre
                    // adds 0.5 times the curve factor to yaw each frame. With invertY false, a
                    // touch above centre lowers pitch.
                    Vector2 mouseinputdelta = new Vector2(Mathf.Clamp(pos.x, -rightAreaMax, rightAreaMax) / rightAreaMax, Mathf.Clamp(pos.y, -rightAreaMax, rightAreaMax) / rightAreaMax * (invertY ? 1 : -1));

                    float mouseSensitivityFactor = mouseSensitivityCurve.Evaluate(mouseinputdelta.magnitude);

                    m_TargetCameraState.yaw += mouseinputdelta.x * mouseSensitivityFactor;
                    m_TargetCameraState.pitch += mouseinputdelta.y * mouseSensitivityFactor;
                    isRight = true;

                }
            }
        }
    }
    private void Update() {
        // Exit Sample  
        Vector3 translation = Vector3.zero;
        if (Input.GetKey(KeyCode.Escape)) {

            Application.Quit();
        }
        // Rotation is applied first, so this frame's translation already follows the new heading.
        GetInputTranslationDirectionForRightArea();
        translation = GetInputTranslationDirectionForLeftArea() * Time.deltaTime;

        // 加速模式
        if (Input.GetKey(KeyCode.LeftShift)) {
            translation *= 10.0f;
        }
        // 鼠标滚轮加速
        boost += Input.mouseScrollDelta.y * 0.2f;
        // Boost is an exponent: the default 3.5 scales movement by about 11.3, and each scroll
        // notch adds 0.2.
        translation *= Mathf.Pow(2.0f, boost);

        m_TargetCameraState.Translate(translation);

        // Framerate-independent interpolation
        // Calculate the lerp amount, such that we get 99% of the way to our target in the specified time
        var positionLerpPct = 1f - Mathf.Exp((Mathf.Log(1f - 0.99f) / positionLerpTime) * Time.deltaTime);
        // Each lerp closes the same fraction per second whatever the frame rate. With
        // positionLerpTime 0.2 and dt 0.02, positionLerpPct = 1 − e^(−4.605 × 0.1) ≈ 0.37, so
        // after ten frames about 1% remains. Rotation at 0.01 nearly snaps.
        var rotationLerpPct = 1f - Mathf.Exp((Mathf.Log(1f - 0.99f) / rotationLerpTime) * Time.deltaTime);
        m_InterpolatingCameraState.LerpTowards(m_TargetCameraState, positionLerpPct, rotationLerpPct);

        m_InterpolatingCameraState.UpdateTransform(transform);
    }
}
