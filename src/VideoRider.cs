/*
 * A cycling participant in video mode. Each target update moves it with a 1 second linear iTween
 * and picks an animator state from speed, pow and isSwing. rpm scales the animator's playback
 * speed, and wheels spin in proportion to velocity. A drinking animation is scheduled on a timer,
 * and the player gets a mileage dialog each time it passes another 1000 units.
 */
using UnityEngine;

public class VideoRider : VideoPlayerBase
{
    private Animator animator;

    public int pow;
    public float rpm;
    /// <summary>
    /// Compared only with "0", which means seated. Any other value means standing.
    /// </summary>
    public string isSwing; //swing yes/no

    private Wheel[] wheels;

    private const float playerDrinkingTimeLoop = 600; //player drinking loop time

    public float nextMileageDailogDistance = -1;
    private const float mileageDailogDistance = 1000;

    private RiderAnimatorController riderAnimatorController;

    protected override void Awake()
    {
        base.Awake();
        Settings();
    }
    private void Settings()
    {
        animator = GetComponentInChildren<Animator>();
    }
    /// <summary>
    /// The wheel search runs once and its result is cached. After DeletWheels clears the cache, the
    /// next call searches again.
    /// </summary>
    private Wheel[] GetWheels()
    {
        if (wheels == null)
        {
            wheels = animator.transform.GetComponentsInChildren<Wheel>();
        }
        return wheels;
    }
    public void DeletWheels()
    {
        wheels = null;
    }
    protected override void Start()
    {
        base.Start();

        if (isPlayer)
        {
            GetRiderAnimatorController().StartRide(true);
        }
        else
        {
            GetRiderAnimatorController().SimplePedalLoop(true);
        }


    }
    /// <summary>
    /// Runs on each enable. It resets the animator speed and rpm and schedules drinking: every 600
    /// s for the player, and after a random 60 to 120 s for others.
    /// </summary>
    private void Init()
    {
        animator.speed = 1;
        rpm = 77;

        Invoke("RamdomRiderDrinking", isPlayer ? playerDrinkingTimeLoop : Random.value * 60 + 60);
    }
    /// <summary>
    /// The rider animation changes only from simple_pedal_loop. The player's Drinking UI shows
    /// regardless of state, and the call reschedules itself each time.
    /// </summary>
    private void RamdomRiderDrinking()
    {
        if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("simple_pedal_loop"))
        {
            GetRiderAnimatorController().DrinkingRide(false);
        }

        if (isPlayer)
        {
            Drinking.instance.StartAnimation();
        }

        Invoke("RamdomRiderDrinking", isPlayer ? playerDrinkingTimeLoop : Random.value * 60 + 60);
    }


    private RiderAnimatorController GetRiderAnimatorController()
    {
        if (riderAnimatorController != null) { return riderAnimatorController; }

        riderAnimatorController = transform.GetComponentInChildren<RiderAnimatorController>();

        return riderAnimatorController;
    }
    /// <summary>
    /// Rounds up to the next multiple of 1000 strictly above the current distance: 2500 becomes
    /// 3000, and 3000 becomes 4000.
    /// </summary>
    private void UpdateNextMileageDailogDistance()
    {
        nextMileageDailogDistance = (int)((curDistance / mileageDailogDistance) + 1) * mileageDailogDistance;
    }
    /// <summary>
    /// The first positive distance only sets the threshold and shows nothing. After that, passing
    /// the threshold shows it in thousands (3000 shows 3) and moves the threshold on.
    /// </summary>
    public override void CheckMileageDailog()
    {
        if (!isPlayer) { return; }

        if (nextMileageDailogDistance < 0)
        {
            if (curDistance > 0)
            {
                UpdateNextMileageDailogDistance();
                return;
            }
        }
        else if (curDistance > nextMileageDailogDistance)
        {
            Mileage.instance.StartAnimation((int)nextMileageDailogDistance / 1000);
            UpdateNextMileageDailogDistance();
        }
    }

    protected override void Update()
    {
        base.Update();
        UpdateWheels();
    }
    private void UpdateWheels()
    {
        if (GetWheels() == null) { return; }
        if (wheels.Length == 0) { return; }

        // The spin angle grows linearly with speed and frame time, so wheels turn twice as fast at
        // double the speed.
        float _value = 156.5f * velocityMagnitude * Time.deltaTime;
        Vector3 _vector3 = Vector3.right * _value;
        foreach (Wheel _wheel in wheels)
        {
            _wheel.transform.Rotate(_vector3, Space.Self);
        }
    }

    public override void UpdateTargetPoint(Vector3 _from, Vector3 _to)
    {
        iTween.MoveTo(gameObject, iTween.Hash("path", new Vector3[] { _from, _to }, "time", 1f, "easetype", iTween.EaseType.linear));
        CheckAnimation();
    }
    public override void UpdateTargetPointWithTo(Vector3 _to)
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", _to, "time", 1f, "easetype", iTween.EaseType.linear));

        CheckAnimation();
    }
    public void UpdateTargetPointByVector3FromTo(Vector3FromTo _vector3FromTo)
    {
        UpdateTargetPoint(_vector3FromTo.from, _vector3FromTo.to);
    }

    /// <summary>
    /// The order matters. Cheering and drinking are never interrupted, and zero speed idles before
    /// pow is looked at. Leaving idle or coasting goes through a start or pedal state before the
    /// seated or standing ride states.
    /// </summary>
    private void CheckAnimation()
    {
        if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("exultance")) { return; }
        if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("drinking_loop")) { return; }

        if (speedPerHour == 0)
        {
            GetRiderAnimatorController().Idle(false);

            return;
        }

        if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("idle"))
        {
            if (isPlayer)
            {
                GetRiderAnimatorController().StartRide(false);
            }
            else
            {
                GetRiderAnimatorController().SimplePedalLoop(false);
            }

            return;
        }

        if (pow == 0)
        {
            GetRiderAnimatorController().Maintain(false);
            return;
        }

        if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("maintain"))
        {
            if (isSwing == "0")
            {
                GetRiderAnimatorController().SimplePedalLoop(false);
            }
            else
            {
                GetRiderAnimatorController().StandRide(false);
            }
            return;
        }

        if (isSwing == "0")
        {
            GetRiderAnimatorController().SitRide(false);
        }
        else
        {
            GetRiderAnimatorController().StandRide(false);
        }
    }
    public void UpdatePow(int _pow)
    {
        pow = _pow;
    }
    public void UpdateRpm(int _rpm)
    {
        rpm = _rpm;
        UpdateAnimatorSpeedByRpm();
    }
    public void UpdateIsSwing(string _isSwing)
    {
        isSwing = _isSwing;
    }
    /// <summary>
    /// Zero rpm with positive pow gives fixed speeds. Pedalling states scale with rpm against 77,
    /// so 77 plays at 1 and 100 plays at about 1.3. keep_down scales against 55, and any other
    /// state plays at 1.
    /// </summary>
    private void UpdateAnimatorSpeedByRpm()
    {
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
        else if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("go_sitting")
            || GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("standing_pedal_loop")
            || GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("simple_pedal_loop"))
        {
            animator.speed = rpm / 77;
        }
        else if (GetRiderAnimatorController().GetIfAnimatorStateInfo_IsName("keep_down"))
        {
            animator.speed = rpm / 55f;
        }
        else
        {
            animator.speed = 1;
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();

        Init();
    }

    /// <summary>
    /// Stops this object's tweens so a disabled rider does not keep moving toward its last target.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        iTween.Stop(gameObject);
    }
    private void OnDestroy()
    {
        iTween.Stop(gameObject);
    }
}
