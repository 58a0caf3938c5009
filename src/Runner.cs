/*
 * Drives a runner along GameManager's path by setting the splineMove tween's fullPosition by hand
 * each frame. UpdateTargetPoint turns each reported distance into tween time, called progress, and
 * sets deltaProgress, the rate that Moving adds to progress, so the runner closes on its target. A
 * first call, a large jump or a playback reset places the runner directly instead. Sideways,
 * lineIndex picks a lane 0.5 units apart on the model's local x. HorizontalMove eases toward that
 * lane, MoveToCenter drifts toward the center lane after straight running, and CharacterAI shifts
 * away from characters ahead. LateUpdate then drops the model onto the road below.
 */
using UnityEngine;
using SWS;
using DG.Tweening;

public class Runner : PlayerBase
{
    public int lineIndex;
    /// <summary>
    /// Set again on each enable, so the next UpdateTargetPoint places the runner directly and
    /// recomputes its rates.
    /// </summary>
    private bool isNeedResetProgress = true;
    public float progress; //0 ~ tween.duration
    public float targetProgress;

    private splineMove move;
    private Animator animator;
    private Vector3 modelLocalPosition;

    private float triggerTimeMoveToCenter = 5; //超过这么多秒 往中间移动
    private bool isHadPath = false;

    /// <summary>
    /// Makes sure the spline movement is started only once, even across repeated enables.
    /// </summary>
    private bool startMoveKey = false;

    #region TEST

    public bool isTestThisRunner = false;
    public float testProgress = 0; //直接动画进度

    #endregion

    private float totalForwardTime = 0; //一个呈直线的时间

    #region 跑步机水平左右移动

    private const float unitHorizontalMove = 0.5f; //水平左右每次移动的距离
    private const float speedHorizontalMove = 0.02f; //左右移动的速度

    #endregion

    #region 爬坡系数

    RaycastHit hit;
    float lastTargetDistance;

    /// <summary>
    /// Measured in tween time per second, so it also scales how fast HorizontalMove changes lanes.
    /// </summary>
    public float deltaProgress; //爬坡系数
    /// <summary>
    /// A catch-up rate beyond this size in either direction is treated as a jump, and the runner is
    /// placed directly.
    /// </summary>
    private const float resetDeltaProgress = 15f; //重置爬坡系数上限
    /// <summary>
    /// Base look-ahead for CharacterAI, widened by speed. At 10 km/h it is 0.5 + 0.5 = 1.
    /// </summary>
    private const float checkMaxDistance = 0.5f;

    #endregion

    #region 碰撞
    public Diraction diraction = Diraction.None;
    private GameObject lastClosestCharacter;
    private GameObject closestCharacter;
    #endregion

    protected override void Awake()
    {
        base.Awake();
        exerciseType = ExerciseType.Running;
        Settings();
    }
    /// <summary>
    /// Needs an Animator on a child and a splineMove on this object. The animated child becomes the
    /// model that lanes and ground snapping move.
    /// </summary>
    private void Settings()
    {
        animator = GetComponentInChildren<Animator>();
        modelTransform = animator.transform;
        modelLocalPosition = modelTransform.localPosition;
        move = GetComponent<splineMove>();
        transform.localEulerAngles = Vector3.zero;
    }
    protected override void ResetTransform()
    {

    }
    protected override void Start()
    {
        base.Start();
        triggerTimeMoveToCenter = isPlayer ? 2 : 5;
    }
    private void CheckPathContainer()
    {
        isHadPath = GameManager.instance.pathManager != null;
        if (isHadPath) { move.pathContainer = GameManager.instance.pathManager; }
    }
    /// <summary>
    /// The tween is started so that move.tween exists, then paused at once. From then on, only code
    /// that sets fullPosition places the runner. With no path container, nothing starts and Moving
    /// does nothing.
    /// </summary>
    private void Init()
    {
        isNeedResetProgress = true;

        if (startMoveKey) { return; }

        CheckPathContainer();

        if (isHadPath)
        {
            startMoveKey = true;
            move.StartMove();
            move.Pause(0);
        }
    }
    protected override void Update()
    {
        // Nothing advances while the game is effectively paused.
        if (Time.timeScale < 0.01f) { return; }

        base.Update();

        if (isTestThisRunner) { TestWithInput(); return; }

        Moving();
        HorizontalMove();
    }

    private void TestWithInput()
    {
        move.tween.fullPosition = testProgress % GetMoveTweenDuration();
    }
    private void Moving()
    {
        if (!isHadPath) { return; }

        // progress keeps growing past one lap, and the modulo folds it back. For example, with a
        // duration of 100, a progress of 230 puts the tween at 30.
        progress += Time.deltaTime * deltaProgress;

        move.tween.fullPosition = progress % (GetMoveTweenDuration());

        // The run animation stops only when progress sits exactly at 0 or exactly at the tween
        // duration.
        if (progress != 0 && progress != GetMoveTweenDuration())
        {
            curDistance += Time.deltaTime * velocityMagnitude;
            animator.SetFloat("Speed", velocityMagnitude);
        }
        else
        {
            animator.SetFloat("Speed", 0);
        }
    }
    private void HorizontalMove()
    {
        // For example, lineIndex 2 targets x 1.0. A model at 0.5 gives a difference of 0.5 and
        // moves right. Differences within ±0.1 count as running straight and feed the center
        // timer.
        float _difference = (lineIndex * unitHorizontalMove) - modelLocalPosition.x;

        if (_difference > 0.1f)
        {
            totalForwardTime = 0;

            // The step scales with deltaProgress, so a runner that is not advancing does not
            // change lanes either.
            modelLocalPosition.x += GameManager.instance.runnerLineSum * 0.5f * Time.deltaTime * deltaProgress * speedHorizontalMove;
            UpdateModelTransformLocalPosition();
        }
        else if (_difference < -0.1f)
        {
            totalForwardTime = 0;
            modelLocalPosition.x -= GameManager.instance.runnerLineSum * 0.5f * Time.deltaTime * deltaProgress * speedHorizontalMove;
            UpdateModelTransformLocalPosition();
        }
        else
        {
            totalForwardTime += Time.deltaTime;
        }

        MoveToCenter();
    }
    /// <summary>
    /// A value above 1 picks a lane from GameManager's range. Otherwise the runner takes the next
    /// start-point lane, with up to ±0.1667 of jitter, and GameManager fills
    /// startPointDistanceOffset through the ref.
    /// </summary>
    public override void RandomModelTransformLocalPositionByLineIndex(float _di)
    {
        startPointDistanceOffset = 0;
        startPointRowLineTag = "";

        if (_di > 1)
        {
            SetModelTransformLocalPositionByLineIndex(GameManager.instance.GetLineIndexByRangeIntWith2ForRunner(playerName));
        }
        else
        {
            //从前部位置
            SetModelTransformLocalPositionByLineIndex(GameManager.instance.GetNextStartPointRunnerLineIndex(ref startPointDistanceOffset, this), 0.16666667f);
        }
    }
    private void SetModelTransformLocalPositionByLineIndex(int _index, float _deltaX = 0)
    {
        lineIndex = _index;
        // For example, index -1 with a jitter of 0.1667 gives an x between -0.667 and -0.333.
        modelLocalPosition.x = _index * unitHorizontalMove + Random.Range(-_deltaX, _deltaX);
        modelTransform.localPosition = modelLocalPosition;
    }
    private void UpdateModelTransformLocalPosition()
    {
        modelTransform.localPosition = modelLocalPosition;
    }
    /// <summary>
    /// Moves only one lane per trigger and resets the timer. The timer also resets while a lane
    /// change is under way, so reaching the center takes several full periods of straight running.
    /// </summary>
    private void MoveToCenter()
    {
        if (totalForwardTime < triggerTimeMoveToCenter)
        {
            return;
        }

        totalForwardTime = 0;

        if (lineIndex > GameManager.instance.runnerLineCenterIndex)
        {
            lineIndex--;
        }
        else if (lineIndex < GameManager.instance.runnerLineCenterIndex)
        {
            lineIndex++;
        }
    }
    protected override void LateUpdate()
    {
        base.LateUpdate();

        UpdateHitPointToGround();
    }
    /// <summary>
    /// Casts from 2 units above the model, straight down for up to 20 units, against the Road and
    /// SpeedHump layers. When nothing is hit, the model keeps its height.
    /// </summary>
    private void UpdateHitPointToGround()
    {
        Vector3 _modelPosition = modelTransform.position;
        _modelPosition.y += 2;

        if (Physics.Raycast(_modelPosition, Vector3.down, out hit, 20, LayerMask.GetMask("Road", "SpeedHump")))
        {
            Vector3 _hitPointPosition = hit.point;

            modelTransform.position = _hitPointPosition;
        }
    }
    public void SetBeginningRunnerInfo(float _curDistance)
    {
        lastTargetDistance = _curDistance;
        SetMoveTweenFullPosition(lastTargetDistance);
    }
    /// <summary>
    /// While a start-point offset remains, each call with a target above 1 shrinks it by 0.2, and
    /// the target is pulled back by what is left. For example, an offset of 1.0 and a target of 5
    /// give an offset of 0.8 and a target of 4.2.
    /// </summary>
    public override void UpdateTargetPoint(float _targetDistance)
    {
        if (startPointDistanceOffset > 0)
        {
            if (_targetDistance > 1) { startPointDistanceOffset -= 0.2f; }

            if (startPointDistanceOffset > 0) { _targetDistance -= startPointDistanceOffset; }
        }

        if (isNeedResetProgress)
        {
            SetBeginningRunnerInfo(_targetDistance);
        }

        targetDistance = _targetDistance;
        targetProgress = ConvertProgressFromDistance(targetDistance);

        //爬坡系数重新计算
        if (startPointDistanceOffset > 0 || targetProgress > progress)
        {
            // The distance gained since the previous call. Moving adds it to curDistance once per
            // second of frames.
            velocityMagnitude = _targetDistance - lastTargetDistance;
            deltaProgress = targetProgress - progress;
        }
        else
        {
            velocityMagnitude *= 0.5f;
            deltaProgress *= 0.5f;
        }

        // curDistance restarts from the previous target on each call, and Moving advances it
        // toward the new one.
        curDistance = lastTargetDistance;
        lastTargetDistance = _targetDistance;

        if (isNeedResetProgress || Mathf.Abs(deltaProgress) > resetDeltaProgress || GameManager.instance.playbackResetKey)
        {
            // Converts km/h to m/s. For example, 18 km/h gives 5.
            velocityMagnitude = (float)(speedPerHour * 1000) / 3600;
            curDistance = targetDistance - velocityMagnitude;
            deltaProgress = ConvertProgressFromDistance(velocityMagnitude);
            lastTargetDistance = curDistance;
            SetMoveTweenFullPosition(curDistance);
            // Set after the tween is placed, as placing wraps a negative distance forward by a lap:
            // the runner starts one second behind its target, not a lap ahead of it.
            progress = targetProgress - deltaProgress;
            isNeedResetProgress = false;
        }
    }
    public void SetMoveTweenFullPosition(float _targetDistance)
    {
        progress = ConvertProgressFromDistance(_targetDistance);
        move.tween.fullPosition = progress % (GetMoveTweenDuration());
    }
    /// <summary>
    /// Negative distances are wrapped forward by whole laps, while values past one lap are left for
    /// the caller's modulo. For example, with SumDistance 400 and a duration of 80, 100 maps to 20
    /// and -100 maps to 60.
    /// </summary>
    public float ConvertProgressFromDistance(float _distance)
    {
        while (_distance < 0)
        {
            _distance += GameManager.instance.SumDistance;
        }

        return GetMoveTweenDuration() * _distance / GameManager.instance.SumDistance;
    }

    /// <summary>
    /// Uses the tween's full duration, loops included, when it is above 1. Otherwise it falls back
    /// to the path length for the current mode.
    /// </summary>
    private float GetMoveTweenDuration()
    {
        if (move.tween.Duration(true) > 1)
        {
            return move.tween.Duration(true);
        }

        if (Global.isRopeSkippingMode)
        {
            return GameManager.instance.SumRopeSkippingPathDistance;
        }
        else
        {
            return GameManager.instance.SumRunnerPathDistance;
        }
    }

    /// <summary>
    /// Acts only after the first unit of distance. It also acts only when the closest character
    /// changes, so the same character ahead does not push the runner lane after lane. The lane
    /// stays within GameManager's range.
    /// </summary>
    protected override void CharacterAI()
    {
        if (curDistance < 1) { return; }

        diraction = GameManager.instance.CheckIfHasOtherCharacterForwardToSelf(animator.gameObject, checkMaxDistance+speedPerHour / 20f, out closestCharacter);

        if (lastClosestCharacter == closestCharacter) { return; }
        lastClosestCharacter = closestCharacter;

        switch (diraction)
        {
            case Diraction.Left:
                lineIndex++;
                lineIndex = Mathf.Clamp(lineIndex, GameManager.instance.runnerLineIndexRange.min, GameManager.instance.runnerLineIndexRange.max);
                break;
            case Diraction.Right:
                lineIndex--;
                lineIndex = Mathf.Clamp(lineIndex, GameManager.instance.runnerLineIndexRange.min, GameManager.instance.runnerLineIndexRange.max);
                break;
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();

        Init();
    }
    /// <summary>
    /// Stops pending invokes and releases any start-point tag this runner holds.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke();
        RemoveStartPointRowLineTag();
    }
    private void RemoveStartPointRowLineTag()
    {
        if (startPointRowLineTag != "")
        {
            GameManager.instance.RemoveStartPointRunnerRowLineTag(startPointRowLineTag);
        }
    }


}
