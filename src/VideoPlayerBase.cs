/*
 * Holds the live stats of a video-mode participant, fed through the Update methods, and hands
 * movement and the mileage dialog to subclasses. Each enable starts two repeating checks:
 * CheckZombie every second and CheckOvertake every 0.1 s. OnDisable cancels them and clears
 * isPlayer, so isPlayer must be set again after each enable. Sweat passing each multiple of 100
 * shows the sweat animation.
 */
using UnityEngine;

public enum ExerciseType { None, Hearthstone, Running, Rowing, Rope_skipping, Training, Cycling, Cycling100, Riding }
public enum Diraction { None, Left, Right, CheckArea, Backward, Center }

public abstract class VideoPlayerBase : MonoBehaviour
{
    /// <summary>
    /// The sweat value that must be passed for the next sweat animation.
    /// </summary>
    private int nextSweat = sweatSumLoop;
    private const int sweatSumLoop = 100; //目前Sweat是100一遍

    public ExerciseType exerciseType;
    public bool isPlayer;

    public int speedPerHour;
    public float velocityMagnitude;
    public string se;
    public string sport;
    public float curDistance;

    private bool isCanShowStarAnimation = false;
    public int sweat;

    public abstract void UpdateTargetPoint(Vector3 _from, Vector3 _to);
    public abstract void UpdateTargetPointWithTo(Vector3 _to);
    public abstract void CheckMileageDailog();

    protected virtual void Awake()
    {
        Settings();
    }
    private void Settings()
    {
        
    }
    protected virtual void Start()
    {

    }
    private void Init()
    {
        isCanShowStarAnimation = false;

        InvokeRepeating("CheckZombie", 1, 1);
        InvokeRepeating("CheckOvertake", 0.1f,0.1f);
    }

    private void CheckZombie()
    {
        if (isPlayer) { return; }

        GameManagerForVideoModel.instance.CheckZombie(se, name, sport);
    }
    /// <summary>
    /// Returns the cosine of the angle between facing and the target direction: 1 straight ahead,
    /// -1 behind, 0 to the side or when the target is at this position.
    /// </summary>
    protected float CheckTargetForwardOrBack(Vector3 _targetPoint)
    {
        Vector3 _diffDirection = _targetPoint - transform.position;
        return Vector3.Dot(transform.forward, _diffDirection.normalized);
    }
    /// <summary>
    /// Fires once as a non-player of the current exercise type moves from z in (0, 5] to z at or
    /// below 0 between two checks. isCanShowStarAnimation remembers that the previous check saw it
    /// in front. Checks beyond z 5 leave that flag unchanged.
    /// </summary>
    private void CheckOvertake()
    {
        if (isPlayer) { return; }
        if (exerciseType != GameManagerForVideoModel.instance.curExerciseType) { return; }

        if (transform.position.z > 5) { return; }

        bool _isCanMeetDailog = transform.position.z <= 0;

        if (isCanShowStarAnimation)
        {
            if (_isCanMeetDailog)
            {
                Overtake.instance.StartAnimation();
            }
        }
        isCanShowStarAnimation = !_isCanMeetDailog;
    }

    protected virtual void Update()
    {
    }
    /// <summary>
    /// Converts km/h to m/s. For example, 36 gives 10. The stored speedPerHour drops any fraction.
    /// </summary>
    public void UpdateSP(float _sp)
    {
        speedPerHour = (int)_sp;
        velocityMagnitude = _sp * 1000 / 3600;
    }
    public void UpdateSe(string _se)
    {
        se = _se;
    }
    public void UpdateSport(string _sport)
    {
        sport = _sport;
    }
    public void UpdateDistance(float _distance)
    {
        curDistance = _distance;
        CheckMileageDailog();
    }
    /// <summary>
    /// For example, a sweat of 250 against a threshold of 100 sets sweatSum to 200 and the next
    /// threshold to 300. The animation plays only once, however many hundreds were skipped.
    /// </summary>
    public void UpdateSweat(int _sweat)
    {
        sweat = _sweat;

        if (sweat > nextSweat)
        {
            GameManagerForVideoModel.instance.sweatSum = sweat / sweatSumLoop * sweatSumLoop;
            nextSweat = GameManagerForVideoModel.instance.sweatSum + sweatSumLoop;
            Sweat.instance.StartAnimation();
        }
    }

    protected virtual void OnEnable()
    {
        Init();
    }
    protected virtual void OnDisable()
    {
        isPlayer = false;
        CancelInvoke();
    }
}
