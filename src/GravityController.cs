/*
 * Moves its object vertically by S = V0·t − g·t² each physics step after StartJump, stopping at
 * height 0 once S goes negative; with V0 = 9.8 it peaks at 2.45 at 0.5 s and returns to 0 at 1 s,
 * the value GetT gives.
 */
using UnityEngine;


/// <summary>
/// 重力控制器
/// </summary>
public class GravityController : MonoBehaviour
{
    /// <summary>
    /// 重力 根据游戏情况适当调整
    /// 游戏中1m代表Unity中1个单位
    /// </summary>
    const float gravity = 9.8f;

    /// <summary>
    /// 是否开始检测
    /// </summary>
    bool isStartCheckDone;

    /// <summary>
    /// 是否处于移动状态
    /// </summary>
    bool isMoving = false;

    public float V0;
    float T0;
    float S;
    void Start()
    {

    }

    void Update()
    {


    }

    float T2S(float _time)
    {
        return (V0 - gravity * _time) * _time;
    }

    /// <summary>
    /// V = 0时取T
    /// </summary>
    public float GetT(float _V0)
    {
        return _V0 / gravity;
    }

    public void StartJump(float _V0)
    {
        V0 = _V0;
        T0 = 0;
        isStartCheckDone = false;
        isMoving = true;
    }

    void Moving()
    {
        if (!isMoving)
        {
            return;
        }

        T0 += Time.fixedDeltaTime;
        S = T2S(T0);

        // Skipped on the first step after StartJump, so that step is never treated as a landing.
        if (isStartCheckDone && S < 0)
        {
            isMoving = false;
            S = 0;
        }

        transform.localPosition = Vector3.up * S;
        isStartCheckDone = true;
    }

    private void FixedUpdate()
    {
        Moving();
    }
}
