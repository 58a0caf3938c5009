/*
 * Steps a rider's speed and progress toward target points on a fixed 0.02 s timer started in
 * Start. UpdateTargetPoint takes a new total distance and derives acceleration and target speed
 * from the gap to curDistance. It then fetches the points from GameManager and opens the first
 * segment. Each Moving tick adds elapsed time and integrates speed while isStartRider is set. When
 * a segment's time runs out, Moving switches to the next point, and after the last one it sets the
 * Idle animation. Motor readings are stored as passed in, and sweat updates raise the Sweat popup.
 */
using UnityEngine;

/// <summary>
/// 骑手控制
/// </summary>
public class RiderController : MonoBehaviour {
    #region  测试用
    /// <summary>
    /// 显示targetPointInfos的最后一个目标点
    /// </summary>
    public bool isTestTarget;
    private GameObject testTarget;
    #endregion
    /// <summary>
    /// 当前距离
    /// </summary>
    internal float curDistance;
    /// <summary>
    /// 需要骑行到的系统总里程
    /// </summary>
    float targetDistance;
    /// <summary>
    /// 目标点数据
    /// </summary>
    [SerializeField] public TargetPointInfo[] targetPointInfos;
    /// <summary>
    /// 当前走到第几个目标
    /// </summary>
    public int targetPointInfosIndex = 0;
    /// <summary>
    /// This is both the InvokeRepeating interval and the time step in Moving's speed and distance
    /// math, so changing it changes both together.
    /// </summary>
    private const float _t = 0.02f;
    /// <summary>
    /// 方向向量角度
    /// </summary>
    public float angle;
    /// <summary>
    /// 左右夹角
    /// </summary>
    public float dot;
    /// <summary>
    /// 起始速度0 到 目标速度0 的路程
    /// </summary>
    public float svta_S;
    /// <summary>
    /// 起始速度0 到 目标速度0  已经走过的路程
    /// </summary>
    public float passed_S;
    /// <summary>
    /// 当前v0
    /// </summary>
    public float svta_V0;
    /// <summary>
    /// 目标速度v
    /// </summary>
    public float svta_V;
    /// <summary>
    /// 起始速度0 到 目标速度0 的时间
    /// </summary>
    public float svta_T;
    /// <summary>
    /// 目标 加速度a
    /// </summary>
    public float svta_A;
    /// <summary>
    /// 起始速度0 到 目标速度0  已经走过的时间
    /// </summary>
    float passed_T;

    #region 动画用
    /// <summary>
    /// 骑手动画控制脚本
    /// </summary>
    RiderAnimatorController riderAnimatorController;
    /// <summary>
    /// Motor SP
    /// </summary>
    [HideInInspector] public int sp = 0;

    [HideInInspector] public int pow = 0;
    /// <summary>
    /// Motor IsSwing 电机打摆状态
    /// </summary>
    [HideInInspector] public string isSwing = "";
    /// <summary>
    /// Motor SE 电机刹车状态
    /// </summary>
    [HideInInspector] public string se = "";

    /// <summary>
    /// 出汗量
    /// </summary>
    [HideInInspector] public int sweat = 0;
    #endregion
    private void Awake() {
        Settings();
    }

    private void Settings() {

    }
    /// <summary>
    /// Stays true while the rider is on its first segment. The first switch to a later point clears
    /// it, and only the Idle animation sets it again.
    /// </summary>
    bool isStartRider = true;
    private void Start() {
        InvokeRepeating("Moving", _t, _t);
    }
    private void Update() {

    }
    private void Moving() {
        if (targetPointInfos.Length == 0) {
            return;
        }
        // Faces the last target point, not the one indexed by targetPointInfosIndex.
        transform.LookAt(targetPointInfos[targetPointInfos.Length - 1].position);

        // The comparison is strict, so a segment ends on the first tick after its elapsed time
        // exceeds the point's time. The next segment's length is the rider's current straight-line
        // distance to the next point.
        if (passed_T > svta_T) {
            if (targetPointInfosIndex < targetPointInfos.Length - 1) {
                targetPointInfosIndex++;
                SetSVTA(Vector3.Distance(transform.position, targetPointInfos[targetPointInfosIndex].position), targetPointInfos[targetPointInfosIndex].time);
                isStartRider = false;
            } else {//到达目标
                // SetAnimatioins ignores a repeated name, so calling it on every tick after
                // arrival plays Idle once; the Idle case also sets isStartRider back to true.
                SetAnimatioins("Idle");
                return;

            }

        }
        passed_T += _t;
        if (isStartRider) {
            // This is a constant-acceleration step over one tick. With svta_V0 = 2 and svta_A = 5,
            // speed becomes 2 + 5 × 0.02 = 2.1 and the step is (2 + 2.1) × 0.02 / 2 = 0.041.
            float _passed_VT = svta_V0 + svta_A * _t;
            float _passed_ST = ((svta_V0 + _passed_VT) * _t) / 2f;
            // Clamps the last step to what is left of svta_S and pushes passed_S 0.1 past it, so
            // every later tick of the segment lands in this branch.
            if (passed_S + _passed_ST > svta_S) {
                _passed_ST = svta_S - passed_S;
                passed_S = svta_S + 0.1f;
            } else {
                passed_S += _passed_ST;
            }
            svta_V0 = _passed_VT;

        } else {
            svta_V0 = svta_V;
        }
        // Route distance is the point's own distance minus the straight-line gap to it; a point at
        // 100 with the rider 3 units away gives 97.
        curDistance = targetPointInfos[targetPointInfosIndex].distance - Vector3.Distance(transform.position, targetPointInfos[targetPointInfosIndex].position);
    }
    /// <summary>
    /// dot is positive when the current point lies to the rider's right, and angle is the unsigned
    /// 0–180 degree turn to it; a point straight to the right gives dot 1 and angle 90.
    /// </summary>
    void SetAngleWithTargetPoint() {
        Vector3 target = targetPointInfos[targetPointInfosIndex].position - transform.position;
        dot = Vector3.Dot(transform.right, target.normalized);
        angle = Mathf.Acos(Vector3.Dot(transform.forward.normalized, target.normalized)) * Mathf.Rad2Deg;
    }
    void SetSVTA(float _svta_S, float _svta_T) {
        svta_S = _svta_S;
        svta_T = _svta_T;
        passed_S = 0;
        passed_T = 0;
    }
    /// <summary>
    /// 更新目标
    /// </summary>
    /// <param name="_targetDistance"></param>
    internal void UpdateTargetPoint(float _targetDistance) {
        targetDistance = _targetDistance;
        float _remainingDistance = _targetDistance - curDistance;
        // Solves s = v0·t + a·t²/2 for a with t = 1 s. A gap of 10 with svta_V0 = 2 gives a = (10
        // − 2) × 2 = 16, and the next line gives a target speed of 6.
        svta_A = (_remainingDistance - svta_V0 * 1) * 2f / 1;
        svta_V = _remainingDistance * .6f;
        targetPointInfosIndex = 0;

        targetPointInfos = GameManager.instance.GetTargetPointInfosList(targetDistance, curDistance).ToArray();
        GotoTargetPoints();
    }

    //------------------------
    private void GotoTargetPoints() {
        if (targetPointInfos.Length == 0) {
            return;

        }
        UpdateisTestTarget();
        SetSVTA(Vector3.Distance(transform.position, targetPointInfos[targetPointInfosIndex].position), targetPointInfos[targetPointInfosIndex].time);
        SetAngleWithTargetPoint();
    }
    /// <summary>
    /// Looks the component up once and caches it. Unity's null comparison treats a destroyed
    /// component as missing, which forces a fresh lookup.
    /// </summary>
    RiderAnimatorController GetRiderAnimatorController() {
        if (riderAnimatorController != null) {
            return riderAnimatorController;
        }
        riderAnimatorController = transform.GetComponentInChildren<RiderAnimatorController>();
        return riderAnimatorController;

    }

    string lastAnimationName = "";
    /// <summary>
    /// 设置animation
    /// </summary>
    public void SetAnimatioins(string _animationName) {
        if (!GetRiderAnimatorController()) {
            return;
        }
        // Returns early so the current animation is not restarted. The name is stored before the
        // switch, so an unrecognized name is recorded too.
        if (lastAnimationName == _animationName) {
            return;
        }
        lastAnimationName = _animationName;
        switch (_animationName) {
            case ("StartRide"): {
                    riderAnimatorController.StartRide(false);
                }
                break;
            case ("StandRide"): {
                    riderAnimatorController.StandRide(false);
                }
                break;
            case ("SitRide"): {
                    riderAnimatorController.SitRide(false);
                }
                break;
            case ("Idle"): {
                    isStartRider = true;
                    riderAnimatorController.Idle(false);
                }
                break;
            default: {
                }
                break;
        }
    }
    /// <summary>
    /// 更新sp值
    /// </summary>
    public void UpdateSP(int _sp) {
        sp = _sp;
    }
    /// <summary>
    /// 更新pow值
    /// </summary>
    public void UpdatePow(int _pow) {
        pow = _pow;
    }
    public void UpdateIsSwing(string _isSwing) {
        isSwing = _isSwing;
    }
    public void UpdateSe(string _se) {
        se = _se;
    }
    int nextSweat = 10;
    /// <summary>
    /// 更新出汗量  每10个play一次动画
    /// </summary>
    public void UpdateSweat(int _sweat) {
        sweat = _sweat;
        // At most one popup fires per call. With the threshold at 10, three calls with 35 pop each
        // time and raise the threshold to 20, then 30, then 40.
        if (sweat > nextSweat) {
            Sweat.instance.StartAnimation();
            nextSweat += 10;
        }
    }

    #region 测试用
    private void UpdateisTestTarget() {
        if (!isTestTarget) {
            return;
        }
        if (!testTarget) {
            CreateTestTargetShpere();
        }
        testTarget.transform.position = targetPointInfos[targetPointInfos.Length - 1].position;
    }
    private void CreateTestTargetShpere() {
        testTarget = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        testTarget.name = this.name + "-TestTarget";
        // Removing the collider keeps the marker sphere out of collisions and triggers.
        Destroy(testTarget.GetComponent<Collider>());
    }
    #endregion
}
