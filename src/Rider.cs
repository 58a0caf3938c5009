/*
 * Moves a cycling character along an SWS spline path by turning the race distance it is given into
 * a position on the path tween, and keeps its model on the road and in a lane. Callers report
 * target distance through UpdateTargetPoint, along with pow, the swing flag and rpm. Each frame
 * Update advances progress by deltaProgress per second, places the paused tween by progress, adds
 * to curDistance, spins the wheels and sets animator speed. Lateral position eases toward the lane
 * in lineIndex, which CharacterAI and MoveToCenter change. LateUpdate then raycasts the model onto
 * the road surface and adds the lean from RiderAnimatorController.
 */
using System;
using DG.Tweening;
using Newtonsoft.Json;
using SWS;
using UnityEngine;

public class Rider : PlayerBase
{
    /// <summary>
    /// Lane number; the model's target local x is lineIndex * 0.5, so lane 2 means x = 1.0.
    /// </summary>
    public int lineIndex;
    public float progress;  //Sws移动路径中当前进度
    public float targetProgress; //Sws移动路径中目标进度

    /// <summary>
    /// Its tween is paused in Init and placed by setting fullPosition directly, so it never plays
    /// by itself.
    /// </summary>
    splineMove    move;
    Animator      animator;
    /// <summary>
    /// Local x is eased toward the lane; y and z keep the values read in Settings.
    /// </summary>
    Vector3       modelLocalPosition;
    /// <summary>
    /// Moving does nothing until a path container is found.
    /// </summary>
    bool          isHadPath;
    /// <summary>
    /// While true, the next UpdateTargetPoint snaps the rider to its target instead of letting it
    /// catch up; Init sets it again on each enable.
    /// </summary>
    bool          isNeedResetProgress = true;
    float         drinkingTime        = 1;
    /// <summary>
    /// Seconds spent steady in a lane before MoveToCenter shifts the lane by one.
    /// </summary>
    float         triggerTimeMoveToCenter = 5;
    Wheel[]       wheels;
    FireTireMark[]       fireTireMarks;
    /// <summary>
    /// Ground normal smoothed over frames, so bumps tilt the model gradually.
    /// </summary>
    Vector3       _lastNormal = Vector3.up;
    Transform targetPoint;
    
    
    /// <summary>
    /// Keeps path binding and StartMove/Pause to the first enable that finds a path.
    /// </summary>
    bool startMoveKey = false;
    
    /// <summary>
    /// Base seconds between the player's drinks, scaled by drinkingTime: 600 s normally, 18 s in
    /// recorder mode.
    /// </summary>
    const float playerDrinkingTimeLoop = 60;
    
    
    protected override void Awake()
    {
        base.Awake();
        exerciseType = ExerciseType.Riding;
        Settings();
    }
    
    void Settings()
    {
        animator          = GetComponentInChildren<Animator>();
        fireTireMarks       = transform.GetComponentsInChildren<FireTireMark>();
        // The model transform is the object carrying RiderAnimatorController; its starting local
        // position becomes the lane baseline.
        modelTransform    = GetComponentInChildren<RiderAnimatorController>().transform;
        modelLocalPosition = modelTransform.localPosition;
        move              = GetComponent<splineMove>();
    }

    /// <summary>
    /// Searches once under the animator's transform and caches the result; DeletWheels clears the
    /// cache so the next call searches again.
    /// </summary>
    Wheel[] GetWheels()
    {
        if(wheels == null)
        {
            wheels = animator.transform.GetComponentsInChildren<Wheel>();
        }
        return wheels;
    }
    
    public void DeletWheels()
    {
        wheels = null;
    }

    protected override void ResetTransform()
    {}

    protected override void Start()
    {
        base.Start();
        
        // The player returns toward the center lane after 2 s of steady riding, other riders after
        // 5 s.
        triggerTimeMoveToCenter = isPlayer ? 2 : 5;
        
        CreateTargetPoint();
    }

    /// <summary>
    /// Makes a child of the model and hands it to RiderAnimatorController as FL, which reads its
    /// local yaw to lean; UpdateTargetPoint moves it to the next waypoint each frame.
    /// </summary>
    void CreateTargetPoint()
    {
        GameObject targetPointGameObject = new GameObject("TargetPoint");
        targetPoint = targetPointGameObject.transform;
        targetPoint.parent = modelTransform;
        modelTransform.GetComponent<RiderAnimatorController>().FL = targetPoint;
    }
    
    void Init()
    {
        isNeedResetProgress = true;
        animator.speed = 1;
        // 77 is the cadence at which pedalling animations play at speed 1 (rpm / 77).
        rpm = 77;
        lastWinAnimationDistanceLoop = 0;
        nextMileageDailogDistance    = -1;
        // The timers, which OnDisable cancels, start on each enable; path binding is set up only
        // on the first enable.
        SetDrinking();
        InvokeRepeating("CheckGetRiderAnimatorControllerSpeed", 0.5f, 0.5f);
        if(startMoveKey)
        {
            return;
        }
        CheckPathContainer();
        if(isHadPath)
        {
            startMoveKey = true;

            // StartMove builds the tween and Pause stops it playing, so only fullPosition set in
            // Moving moves the rider.
            move.StartMove();
            move.Pause();
        }
    }

    /// <summary>
    /// Non-players drink every 6–12 s times the multiplier: 60–120 s normally, 6–12 s in recorder
    /// mode.
    /// </summary>
    void SetDrinking()
    {
        if (Global.isRecorderMode)
        {
            drinkingTime = 1;
            if (isPlayer)
            {
                drinkingTime = 0.3f;
            }
            else
            {
                drinkingTime = 1;
            }
        }
        else
        {
            drinkingTime = 10;
        }
        Invoke("RamdomRiderDrinking", (isPlayer ? playerDrinkingTimeLoop : UnityEngine.Random.value * 6.0f + 6.0f) * drinkingTime);
    }
    
    /// <summary>
    /// Starts the drinking pose only while pedalling in simple_pedal_loop or keep_down, or for the
    /// player at any time; it reschedules itself, so it loops until OnDisable cancels it.
    /// </summary>
    void RamdomRiderDrinking()
    {
        if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("simple_pedal_loop") ||
            GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("keep_down")         ||
            isPlayer)
        {
            GetRiderAnimatorController().DrinkingRide();
        }
        if (isPlayer)
        {
            Drinking.instance.StartAnimation();
        }
        Invoke("RamdomRiderDrinking", (isPlayer ? playerDrinkingTimeLoop : UnityEngine.Random.value * 6.0f + 6.0f) * drinkingTime);
    }

    /// <summary>
    /// Runs every 0.5 s from Init, feeding speedPerHour into the animator's Speed parameter.
    /// </summary>
    void CheckGetRiderAnimatorControllerSpeed()
    {
        GetRiderAnimatorController().UpdateSpeed(speedPerHour);
    }

    void CheckPathContainer()
    {
        isHadPath = GameManager.instance.pathManager != null;
        if(isHadPath)
        {
            move.pathContainer = GameManager.instance.pathManager;
        }
    }

    /// <summary>
    /// A time scale under 0.01 counts as paused, so movement, lane changes and the target point
    /// freeze.
    /// </summary>
    protected override void Update()
    {
        if (Time.timeScale < 0.01f)
        {
            return;
        }
        base.Update();
        if(isTestThisRunner)
        {
            TestWithInput();
            return;
        }
        Moving();
        HorizontalMove();
        UpdateTargetPoint();
    }

    void UpdateTargetPoint()
    {
        if (!targetPoint)
        {
            return;
        }
        // Aims at the next waypoint, the first one after the last as the road is a loop;
        // RiderAnimatorController reads its local yaw as FL to lean the model.
        int nextPoint = (move.currentPoint + 1) % move.pathContainer.waypoints.Length;
        // Copies both position and rotation, since only its yaw relative to the model is read for
        // the lean.
        targetPoint.position = move.pathContainer.GetWaypoint(nextPoint).position;
        targetPoint.rotation = move.pathContainer.GetWaypoint(nextPoint).rotation;
    }

    /// <summary>
    /// When set, Update places the tween at testProgress and skips movement, lane easing and
    /// target-point updates.
    /// </summary>
    public bool isTestThisRunner = false;
    public float testProgress = 0;

    void TestWithInput()
    {
        move.tween.fullPosition = testProgress % GetMoveTweenDuration();
    }

    /// <summary>
    /// deltaProgress is set per report by UpdateTargetPoint, so a rider covers each report's gap in
    /// one second; the modulo wraps progress past a lap, e.g. duration 1000 and progress 1250 place
    /// the tween at 250.
    /// </summary>
    void Moving()
    {
        if(!isHadPath) return;


        progress += Time.deltaTime * deltaProgress;
        

        move.tween.fullPosition = progress % GetMoveTweenDuration();
        
        if(progress != GetMoveTweenDuration())
        {
            // Distance advances separately from progress, in distance units at velocityMagnitude
            // per second.
            curDistance += Time.deltaTime * velocityMagnitude;
            CheckWinAnimation();
            CheckMileageDailog();
            UpdateWheels();
            UpdateAnimatorSpeedByRpm();
        }
    }

    /// <summary>
    /// Turns each wheel about the world x axis by 156.5 degrees per unit of velocity per second,
    /// e.g. velocity 10 gives 1565 degrees per second.
    /// </summary>
    void UpdateWheels()
    {
        if(GetWheels() == null) { return; }
        if(wheels.Length == 0) { return; }

        float angle = 156.5f * velocityMagnitude * Time.deltaTime;
        Vector3 newAngle = Vector3.right * angle;
        foreach(var wheel in wheels)
        {
            wheel.transform.Rotate(newAngle, Space.World);
        }
    }

    bool isWheelFiring = false;
    /// <summary>
    /// isWheelFiring makes repeated launches do nothing until WheelFireQuench; wheels and tire
    /// marks are lit together.
    /// </summary>
    public void WheelFireLaunch()
    {
        if (isWheelFiring) { return; }
        isWheelFiring = true;
        if(GetWheels() == null) { return; }
        if(wheels.Length == 0) { return; }
        foreach(var wheel in wheels)
        {
            wheel.FireLaunch();
        }
        WheelFireTireMarkLaunch();
    }

    public void WheelFireQuench()
    {
        if (!isWheelFiring) { return; }
        isWheelFiring = false;
        if(GetWheels() == null) { return; }
        if(wheels.Length == 0) { return; }
        foreach(var wheel in wheels)
        {
            wheel.FireQuench();
        }
        WheelFireTireMarkQuench();
    }
    
    void WheelFireTireMarkLaunch()
    {
        if(fireTireMarks.Length == 0) { return; }
        foreach(var fireTireMark in fireTireMarks)
        {
            fireTireMark.FireLaunch();
        }
    }

    void WheelFireTireMarkQuench()
    {
        if(fireTireMarks.Length == 0) { return; }
        foreach(var fireTireMark in fireTireMarks)
        {
            fireTireMark.FireQuench();
        }
    }

    /// <summary>
    /// Negative rpm plays at normal speed. Near-zero rpm with power uses fixed speeds. Pedalling
    /// states scale with cadence, rpm 110 giving 110 / 77 ≈ 1.43. Idle picks a random speed only
    /// while speed is exactly 1, so it isn't rerolled every frame; other states go back to 1.
    /// </summary>
    void UpdateAnimatorSpeedByRpm()
    {
        if (rpm < 0)
        {
            animator.speed = 1;
            return;
        }
        if (rpm < 0.1f && pow > 0.1f)
        {
            if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("keep_down"))
            {
                animator.speed = 1.6f;
            }
            else
            {
                animator.speed = 1.16f;
            }
        }
        else
        {
            if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("go_sitting")              ||
                GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("standing_pedal_loop")     ||
                GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("simple_pedal_loop"))
            {
                animator.speed = rpm / 77.0f;
                return;
            }
            if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("keep_down"))
            {
                animator.speed = rpm / 55.0f;
                return;
            }
            if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("idle"))
            {
                if (animator.speed == 1)
                {
                    animator.speed = UnityEngine.Random.Range(0.2f, 0.8f);
                }
            }
            else
            {
                animator.speed = 1;
            }
        }
    }


    /// <summary>
    /// Width of one lane in model local units.
    /// </summary>
    const float unitHorizontalMove  = 0.5f;
    const float speedHorizontalMove = 2.0f;
    /// <summary>
    /// Moves only when more than 0.1 from the lane, at 0.5 × 2 × clamp(velocity, 0, 10) / 10 per
    /// second: velocity 10 gives 1 unit per second, 5 gives 0.5, a stopped rider doesn't shift. Any
    /// shift resets totalForwardTime, so only time settled in a lane counts toward MoveToCenter.
    /// </summary>
    void HorizontalMove()
    {
        float x = lineIndex * unitHorizontalMove - modelLocalPosition.x;
        if (x > 0.1f)
        {
            totalForwardTime = 0;
            modelLocalPosition.x += unitHorizontalMove * Time.deltaTime * speedHorizontalMove * Mathf.Clamp(velocityMagnitude, 0, 10) / 10.0f;
            UpdateModelTransformLocalPosition();
        }
        else if (x < -0.1f)
        {
            totalForwardTime = 0;
            modelLocalPosition.x -= unitHorizontalMove * Time.deltaTime * speedHorizontalMove * Mathf.Clamp(velocityMagnitude, 0, 10) / 10.0f;
            UpdateModelTransformLocalPosition();
        }
        else
        {
            totalForwardTime += Time.deltaTime;
        }
        MoveToCenter();
    }

    /// <summary>
    /// Clears the previous start offset and row tag first. With _di above 1 the lane comes from
    /// playerName with no jitter; otherwise a start-grid lane is used with ±0.5/3 jitter, and
    /// startPointDistanceOffset is filled in by ref for UpdateTargetPoint to consume.
    /// </summary>
    public override void RandomModelTransformLocalPositionByLineIndex(float _di)
    {
        startPointDistanceOffset = 0;
        startPointRowLineTag = "";
        if (_di > 1)
        {
            SetModelTransformLocalPositionByLineIndex(GameManager.instance.GetLineIndexByRangeIntWith2ForRider(playerName));
            return;
        }
        SetModelTransformLocalPositionByLineIndex(GameManager.instance.GetNextStartPointRiderLineIndex(ref startPointDistanceOffset, this), 0.5f / 3);
    }

    /// <summary>
    /// Snaps the model at once instead of easing. Jitter up to about 0.167 exceeds the 0.1 dead
    /// zone, so HorizontalMove may then ease the model back toward the lane.
    /// </summary>
    void SetModelTransformLocalPositionByLineIndex(int _index, float _deltaX = 0)
    {
        lineIndex = _index;
        modelLocalPosition.x = _index * unitHorizontalMove + UnityEngine.Random.Range(-_deltaX, _deltaX);
        modelTransform.localPosition = modelLocalPosition;
    }
    void UpdateModelTransformLocalPosition()
    {
        modelTransform.localPosition = modelLocalPosition;
    }
    float totalForwardTime;
    /// <summary>
    /// Steps lineIndex one lane toward riderLineCenterIndex and resets the timer, so each further
    /// step needs another full wait plus the time to ease across.
    /// </summary>
    void MoveToCenter()
    {
        if (totalForwardTime < triggerTimeMoveToCenter) { return; }
        totalForwardTime = 0;
        if (lineIndex > GameManager.instance.riderLineCenterIndex)
        {
            lineIndex--;
            return;
        }
        if (lineIndex < GameManager.instance.riderLineCenterIndex)
        {
            lineIndex++;
        }
    }

    RaycastHit hit;
    
    /// <summary>
    /// Runs after Update has placed the tween, so ground snapping uses this frame's path position.
    /// </summary>
    protected override void LateUpdate()
    {
        if (Time.timeScale < 0.01f)
        {
            return;
        }
        base.LateUpdate();
        UpdateHitPointToGround();
    }

    /// <summary>
    /// Casts 20 units down from 2 above the model against the Road and SpeedHump layers; on a miss
    /// the model keeps its last pose. The double cross product projects the model's forward onto
    /// the plane of the smoothed normal, then local yaw is zeroed and the lean from GetRiderAngle
    /// is added to the roll.
    /// </summary>
    void UpdateHitPointToGround()
    {
        Vector3 startPosition = modelTransform.position;
        startPosition.y += 2;
        if (Physics.Raycast(startPosition, Vector3.down, out hit, 20, LayerMask.GetMask("Road", "SpeedHump")))
        {
            Vector3 hitPoint = hit.point;
            _lastNormal = Vector3.Lerp(_lastNormal, hit.normal,
                Time.deltaTime * 5);
                modelTransform.position = hitPoint;
                modelTransform.rotation = Quaternion.LookRotation(
                    Vector3.Cross(_lastNormal, Vector3.Cross(modelTransform.forward, _lastNormal)),
                    _lastNormal);
                
                modelTransform.localEulerAngles = new Vector3(modelTransform.localEulerAngles.x, 0, modelTransform.localEulerAngles.z + GetRiderAnimatorController().GetRiderAngle());

        }

    }

    /// <summary>
    /// Distance from the previous report; the change between reports becomes velocityMagnitude.
    /// </summary>
    float lastTargetDistance;
    public float deltaProgress;
    /// <summary>
    /// A gap larger than this many progress units is snapped instead of chased.
    /// </summary>
    const float resetDeltaProgress = 30;
    public int pow;
    /// <summary>
    /// CheckAnimation compares it to "0": "0" picks seated animations, any other value standing
    /// ones.
    /// </summary>
    public string isSwing;
    public float rpm;
    /// <summary>
    /// Next multiple of 1000 at which the player's mileage popup fires; -1 until the first positive
    /// distance.
    /// </summary>
    public float nextMileageDailogDistance = -1;

    RiderAnimatorController riderAnimatorController;

    float lastWinAnimationDistanceLoop;
    public float _curDistanceLoop;
    bool RecorderModeWinKey;
    
    const float mileageDailogDistance = 1000;

    /// <summary>
    /// Base look-ahead for CharacterAI, extended by speedPerHour / 20.
    /// </summary>
    const float checkMaxDistance = 3f;
    public Diraction diraction;

    /// <summary>
    /// The last character reacted to, so each one triggers a lane change once; cleared 2 s later.
    /// </summary>
    GameObject lastClosestCharacter;
    GameObject closestCharacter;

    Transform miniGame_Zombie_CameraRootForRider;
    
    
    public void SetBeginningRiderInfo(float _curDistance)
    {
        lastTargetDistance = _curDistance;
        SetMoveTweenFullPosition(lastTargetDistance);
    }

    /// <summary>
    /// A start-grid offset is subtracted from the reported distance and shrinks by 0.5 per report
    /// once the target passes 1, e.g. offset 2 at target 5 gives offset 1.5 and distance 3.5.
    /// Behind its target, the rider takes the gap as deltaProgress; at or ahead, both rates halve
    /// each report.
    /// </summary>
    public override void UpdateTargetPoint(float _targetDistance)
    {
        if (startPointDistanceOffset > 0)
        {
            if (_targetDistance > 1)
            {
                startPointDistanceOffset -= 0.5f;
            }
            if (startPointDistanceOffset > 0)
            {
                _targetDistance -= startPointDistanceOffset;
            }
        }
        if (isNeedResetProgress)
        {
            SetBeginningRiderInfo(_targetDistance);
        }
        targetDistance     = _targetDistance;
        targetProgress     = ConvertProgressFromDistance(targetDistance);
        if (startPointDistanceOffset > 0 || targetProgress > progress)
        {
            // 追赶时跑原本路程
            velocityMagnitude = _targetDistance - lastTargetDistance;
            deltaProgress     = targetProgress - progress;
        }
        else
        {
            // 追上后减半距离
            velocityMagnitude *= 0.5f;
            deltaProgress *= 0.5f;
        }
        curDistance = lastTargetDistance;
        lastTargetDistance = _targetDistance;
        // Snaps on the first report after enabling, on a gap over 30, or on a playback reset. With
        // speedPerHour 18 the velocity is 18 × 1000 / 3600 = 5, so the rider starts 5 behind and
        // covers it in one second.
        if (isNeedResetProgress || Mathf.Abs(deltaProgress) > resetDeltaProgress || GameManager.instance.playbackResetKey)
        {
            velocityMagnitude = speedPerHour * mileageDailogDistance / 3600 ;
            curDistance       = targetDistance - velocityMagnitude;
            deltaProgress     = ConvertProgressFromDistance(velocityMagnitude);
            lastTargetDistance = curDistance;
            SetMoveTweenFullPosition(curDistance);
            // Set after the tween is placed, as placing wraps a negative distance forward by a lap:
            // the rider starts one second behind its target, not a lap ahead of it.
            progress          = targetProgress - deltaProgress;
            isNeedResetProgress = false;
        }
        CheckAnimation();
    }

    public void SetMoveTweenFullPosition(float _targetDistance)
    {
        progress                = ConvertProgressFromDistance(_targetDistance);
        move.tween.fullPosition = progress % GetMoveTweenDuration();
    }
    
    /// <summary>
    /// Negative distances are wrapped by whole laps of SumDistance, then scaled to tween time:
    /// duration 200, lap 1000 and distance -100 become 900, then 180. Distances past a lap are left
    /// for callers' modulo.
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
    /// Uses the tween's full duration including loops when above 1; otherwise falls back to
    /// GameManager's path length for the current mode.
    /// </summary>
    public float GetMoveTweenDuration()
    {
        if (move.tween.Duration(true) > 1)
        {
            return move.tween.Duration(true);
        }
        if (Global.isRopeSkippingMode)
        {
            return GameManager.instance.SumRopeSkippingPathDistance;
        }
        return GameManager.instance.SumRunnerPathDistance;
    }

    /// <summary>
    /// Checked in priority order: exultance and drinking are left alone, stopped riders idle, idle
    /// riders start, zero power maintains, and pedalling picks seated or standing by isSwing.
    /// </summary>
    void CheckAnimation()
    {
        if(GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("exultance")) {return;}
        if(GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("drinking_loop")) {return;}
        if (speedPerHour == 0)
        {
            GetRiderAnimatorController().Idle();
            return;
        }
        if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("idle"))
        {
            GetRiderAnimatorController().StartRide();
            return;
        }

        if (pow == 0)
        {
            GetRiderAnimatorController().Maintain();
            return;
        }

        if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("maintain"))
        {
            if (isSwing == "0")
            {
                GetRiderAnimatorController().SimplePedalLoop();
                return;
            }
            GetRiderAnimatorController().StandRide();
            return;
        }

        if (isSwing == "0")
        {
            GetRiderAnimatorController().SitRide();
            return;
        }
        GetRiderAnimatorController().StandRide();
    }

    public void UpdatePow(int _pow)
    {
        pow = _pow;
    }

    public void UpdateIsSwing(string _isSwing)
    {
        isSwing = _isSwing;
    }

    public void UpdateRpm(int _rpm)
    {
        rpm = _rpm;
    }
    
    RiderAnimatorController GetRiderAnimatorController()
    {
        if(riderAnimatorController != null)
        {
            return riderAnimatorController;
        }

        riderAnimatorController = transform.GetComponentInChildren<RiderAnimatorController>();
        return riderAnimatorController;
    }

    /// <summary>
    /// Player only. The strength sent out is scaled by clamp(velocity / 10, 0, 1) and truncated,
    /// e.g. 8 at velocity 5 gives 4, while the camera shake uses the unscaled strength.
    /// </summary>
    public void StartShake(RoadModeInfo _roadModeInfo)
    {
        if (!isPlayer)
        {
            return;
        }
        int strength = (int)(_roadModeInfo.strength * Mathf.Clamp(velocityMagnitude / 10.0f, 0, 1));
        UnityMessageManager.Instance.SendMessageToFlutter("SetRoadMode:" + (int)_roadModeInfo.roadMode + ":" + strength);
        ShakeCamera.instance.BeginShake(_roadModeInfo.strength);
    }

    public void EndShake()
    {
        if (!isPlayer)
        {
            return;
        }
        UnityMessageManager.Instance.SendMessageToFlutter("SetRoadMode:" + 0 + ":" + 0);
        ShakeCamera.instance.EndShake();
    }

    public void CheckWinAnimation()
    {
    }

    /// <summary>
    /// Rounds up to the next 1000 strictly above curDistance: 2350 gives 3000, and exactly 2000
    /// also gives 3000.
    /// </summary>
    void UpdateNextMileageDailogDistance()
    {
        nextMileageDailogDistance = (int)(curDistance / mileageDailogDistance + 1) * mileageDailogDistance;
    }
    
    /// <summary>
    /// The first positive distance only arms the threshold; each crossing then shows the kilometres
    /// passed, e.g. 3000 shows 3.
    /// </summary>
    void CheckMileageDailog()
    {
        if (!isPlayer)
        {
            return;
        }
        if (nextMileageDailogDistance < 0)
        {
            if (curDistance > 0)
            {
                UpdateNextMileageDailogDistance();
            }
            return;
        }
        if (curDistance > nextMileageDailogDistance)
        {
            Mileage.instance.StartAnimation((int)nextMileageDailogDistance / 1000);
            UpdateNextMileageDailogDistance();
        }

    }

    /// <summary>
    /// Look-ahead is 3 + speedPerHour / 20, e.g. 5 at speed 40. A new closest character shifts
    /// lineIndex by one lane, up for Left and down for Right, clamped to riderLineIndexRange; the
    /// same character can trigger again 2 s later.
    /// </summary>
    protected override void CharacterAI()
    {
        if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("idle")) { return; }
        diraction = GameManager.instance.CheckIfHasOtherCharacterForwardToSelf(animator.gameObject, checkMaxDistance + speedPerHour / 20f, out closestCharacter);
        if (closestCharacter == null) { return; }
        if(lastClosestCharacter == closestCharacter){ return; }

        CancelInvoke("ResetLastClosestCharacter");
        lastClosestCharacter = closestCharacter;
        Invoke("ResetLastClosestCharacter", 2.0f);
        
        switch(diraction)
        {
            case Diraction.Left:
                lineIndex++;
                lineIndex = Mathf.Clamp(lineIndex, GameManager.instance.riderLineIndexRange.min, GameManager.instance.riderLineIndexRange.max);
                break;
            case Diraction.Right:
                lineIndex--;
                lineIndex = Mathf.Clamp(lineIndex, GameManager.instance.riderLineIndexRange.min, GameManager.instance.riderLineIndexRange.max);
                break;
        }
    }

    void ResetLastClosestCharacter()
    {
        lastClosestCharacter = null;
    }

    /// <summary>
    /// Looks up the camera root once and caches it; a failed lookup is retried on the next call.
    /// </summary>
    public Transform MiniGame_Zombie_CameraRootForRider()
    {
        if(miniGame_Zombie_CameraRootForRider)
        {
            return miniGame_Zombie_CameraRootForRider;
        }

        miniGame_Zombie_CameraRootForRider = transform.Find("Rider_Root/MiniGame_Zombie_CameraRoot");
        return miniGame_Zombie_CameraRootForRider;
    }

    public void LookAt_MiniGame_Zombie_CameraRootForRider()
    {
        if(MiniGame_Zombie_CameraRootForRider())
        {
            RiderCameraController.instance.LookAtTarget(miniGame_Zombie_CameraRootForRider);
        }
    }
    
    FireGun fireGun;
    FireGun GetFireGun()
    {
        if(fireGun != null)
        {
            return fireGun;
        }
        fireGun = gameObject.GetComponentInChildren<FireGun>();
        return fireGun;
    }
    public void LaunchFireBullet()
    {
        if(GetFireGun())
        {
            GetFireGun().Fire();
        }
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        Init();
    }

    /// <summary>
    /// CancelInvoke stops the drinking loop, the speed push and any pending reset of
    /// lastClosestCharacter; Init restarts the first two on the next enable.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
        RemoveStartPointRowLineTag();
    }

    void RemoveStartPointRowLineTag()
    {
        // The start-grid row tag is released only when one was assigned.
        if (startPointRowLineTag != "")
        {
            GameManager.instance.RemoveStartPointRiderRowLineTag(startPointRowLineTag);
        }
    }
}
