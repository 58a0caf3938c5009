/*
 * A running participant in video mode. Each target update moves it with a 1 second linear iTween
 * and sets the animator's Speed to the current velocity. For the player, it raises a mileage
 * dialog each time the distance passes another multiple of 1000, counting from the first positive
 * distance.
 */
using UnityEngine;

public class VideoRunner : VideoPlayerBase
{
    private Animator animator;

    public float nextMileageDailogDistance = -1;
    private const float mileageDailogDistance = 1000;

    protected override void Awake()
    {
        base.Awake();
        Settings();
    }
    private void Settings()
    {
        animator = GetComponentInChildren<Animator>();
    }
    protected override void Start()
    {
        base.Start();
    }
    private void Init()
    {

    }

    /// <summary>
    /// Rounds up to the next multiple of 1000 strictly above the current distance: 1200 becomes
    /// 2000, and 2000 becomes 3000.
    /// </summary>
    private void UpdateNextMileageDailogDistance()
    {
        nextMileageDailogDistance = (int)((curDistance / mileageDailogDistance) + 1) * mileageDailogDistance;
    }
    /// <summary>
    /// The first positive distance only sets the threshold. Later, passing it shows the threshold
    /// in thousands and moves it on by one step.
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
    /// The Speed parameter changes only when a new target point arrives, not every frame.
    /// </summary>
    private void CheckAnimation()
    {
        animator.SetFloat("Speed", velocityMagnitude);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        Init();
    }

    /// <summary>
    /// Stops this object's tweens so a disabled runner does not keep moving toward its last target.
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
