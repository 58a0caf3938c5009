/*
 * Places a finish-line gate along a spline path by distance. A paused splineMove tween is scrubbed
 * to the fraction of the lap covered, and the gate child is shown on each placement. Distances
 * wrap modulo GameManager.instance.SumDistance, so with a SumDistance of 100, a distance of 250
 * lands halfway. GameManager.instance must exist by Start, which places the gate at distance 22.
 */
using UnityEngine;
using SWS;
using DG.Tweening;


public class FinishingLine : MonoBehaviour
{
    public static FinishingLine instance;

    splineMove move;
    GameObject door;

    private void Awake()
    {
        instance = this;
        Settings();
    }
    void Settings()
    {
        move = GetComponent<splineMove>();

        // The gate is the first child; Hide and SetProgressWithPercent toggle only that child.
        door = transform.GetChild(0).gameObject;
    }
    private void Start()
    {
        Init();
    }
    void Init()
    {
        // Starting and then pausing builds the tween so its position can be scrubbed by hand.
        move.StartMove();
        move.Pause(0f);
        move.tween.fullPosition = 0f;

        SetProgressWithDistance(22);
    }

    /// <summary>
    /// 隐藏终点线
    /// </summary>
    public void Hide()
    {
        door.SetActive(false);
    }

    /// <summary>
    /// 查看距离进度
    /// </summary>
    /// <param name="_distance"></param>
    public void SetProgressWithDistance(float _distance)
    {
        SetProgressWithDistanceLoop(_distance % GameManager.instance.SumDistance);
    }
    /// <summary>
    /// 通过距离里程设置进度（循环一次后置0）
    /// </summary>
    /// <param name="_distanceLoop"></param>
    void SetProgressWithDistanceLoop(float _distanceLoop)
    {
        SetProgressWithPercent(_distanceLoop / GameManager.instance.SumDistance);
    }
    /// <summary>
    /// 设置各帧进度
    /// </summary>
    /// <param name="_percent"></param>
    void SetProgressWithPercent(float _percent)
    {
        door.SetActive(true);
        // Duration(true) includes loops, and the tween is set to the given share of that full
        // length.
        move.tween.fullPosition = move.tween.Duration(true) * _percent;
    }

    private void Update()
    {
        
    }
}
