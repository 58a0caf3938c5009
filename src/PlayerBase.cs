/*
 * Shared base for moving participants that tracks speed, distance, lane placement and sweat, and
 * runs periodic checks. Subclasses supply target updates, lane placement, transform reset and AI.
 * Each enable starts repeating invokes for zombie checks, distance reset, AI and overtake
 * detection, and disable cancels them all. For non-player instances, each LateUpdate measures
 * distance from the player within one lap. The player instance flashes and scales in on Start
 * unless recorder mode is on.
 */
using UnityEngine;

public abstract class PlayerBase:MonoBehaviour
{
    public ExerciseType exerciseType;
    public bool isPlayer;
    public int speedPerHour;
    public string se;
    protected string targetDistanceStr = "";
    public float velocityMagnitude;
    public float distanceWithPlayer;
    public float curDistance;
    public float targetDistance;
    [HideInInspector]
    public string playerName;
    public float distanceToTarget;
    protected float startPointDistanceOffset;

    [HideInInspector]
    public Transform modelTransform;
    //擺放座標
    public string startPointRowLineTag = "";

    /// <summary>
    /// If the target drifts more than 200 units away, the transform is reset; this is checked every
    /// 0.5 s.
    /// </summary>
    private const float CheckIfFarAwayFromTargetMaxDistance = 200.0f;
    public int sweat;
    private const int sweatSumLoop = 100;
    /// <summary>
    /// Next sweat total that triggers the sweat animation; it moves up in steps of sweatSumLoop.
    /// </summary>
    private int nextSweat = 100;
    #region Abstract
    public abstract void UpdateTargetPoint(float _targetDistance);
    public abstract void RandomModelTransformLocalPositionByLineIndex(float _di);
    protected abstract void ResetTransform();
    protected abstract void CharacterAI();
    #endregion
    #region MonoBehaviour Structure

    protected virtual void Awake()
    {
        Settings();
    }

    private void Settings()
    {

    }

    // Start is called before the first frame update
    protected virtual void Start()
    {
        FadeIn();
    }

    private void FadeIn()
    {
        if (Global.isRecorderMode)
        {
            return;
        }
        if (!isPlayer)
        {
            return;
        }
        // Treats the first child as the model to flash and scale in, from zero width to full size
        // after a 0.5 s delay.
        Transform playerModel = transform.GetChild(0);
        EffectSystem.instance.LaunchFlash(playerModel.position + Vector3.up, playerModel.rotation, playerModel);
        playerModel.localScale = new Vector3(0, 1, 0);
        iTween.ScaleTo(playerModel.gameObject, iTween.Hash(
            "scale"     , Vector3.one,
            "time"      , 1f,
            "delay"     , 0.5f,
            "easeType"  , iTween.EaseType.easeInOutElastic
            ));
    }

    void Init()
    {
        isCanShowStarAnimation = false;

        // The zombie check runs every 1 s, the distance check every 0.5 s, and AI and overtake
        // checks every 0.1 s.
        InvokeRepeating("CheckZombie"               , 1.0f, 1.0f);
        InvokeRepeating("CheckIfFarAwayFromTarget"  , 0.5f, 0.5f);
        InvokeRepeating("CharacterAI"               , 0.1f, 0.1f);
        InvokeRepeating("CheckOvertake"             , 0.1f, 0.1f);
    }

    private void CheckZombie()
    {
        if(isPlayer)
        {
            return;
        }
        // Only non-player instances report their se value and name, once per second.
        GameManager.instance.CheckZombie(se, name);
    }

    private void CheckIfFarAwayFromTarget()
    {
        if (this.distanceToTarget > CheckIfFarAwayFromTargetMaxDistance)
        {
            ResetTransform();
        }
    }

    protected virtual void Update()
    {

    }

    protected virtual void LateUpdate()
    {
        UpdateDistanceWithPlayer();
    }

    private void UpdateDistanceWithPlayer()
    {
        if(isPlayer)
        {
            return;
        }
        // Both distances are reduced modulo the lap length: own 1250 and player 1100 with a 1000
        // lap give 250 − 100 = 150. The result is negative when the player is further along the
        // current lap.
        this.distanceWithPlayer = this.curDistance % GameManager.instance.SumDistance;
        if (GameManager.instance.GetPlayer() != null)
        {
            this.distanceWithPlayer -= GameManager.instance.GetPlayer().curDistance % GameManager.instance.SumDistance;
        }
    }

    #endregion
    public void UpdateSP(int _sp)
    {
        speedPerHour = _sp;
    }

    public void UpdateSe(string _se)
    {
        se = _se;
    }

    //移動到指定 LineTag 座標上
    public void UpdatePlayerName(string _playerName, float _di)
    {
        playerName = _playerName;
        RandomModelTransformLocalPositionByLineIndex(_di);
    }

    protected float CheckTargetForwardOrBack(Vector3 _targetPoint)
    {
        Vector3 targetPoint = _targetPoint - transform.position;
        // Returns the cosine between the facing direction and the target direction: positive means
        // ahead, negative behind, in the range −1 to 1.
        return Vector3.Dot(transform.forward, targetPoint.normalized);
    }

    bool isCanShowStarAnimation;

    const float checkOvertakeCondition = 5; 
    void CheckOvertake()
    {
        if (Global.isRopeSkippingMode)
        {
            return;
        }
        if (isPlayer)
        {
            return;
        }
        if (GameManager.instance.GetPlayer() == null)
        {
            return;
        }
        if (exerciseType != GameManager.instance.GetPlayer().exerciseType)
        {
            return;
        }
        Vector3 playerPosition = GameManager.instance.GetPlayer().transform.position;
        if (Vector3.Distance(transform.position, playerPosition) > checkOvertakeCondition)
        {
            return;
        }
        // The star animation fires only when, on consecutive polls within 5 units, the player goes
        // from behind this object to in front of it. Polls out of range leave the flag unchanged.
        bool targetForward = CheckTargetForwardOrBack(playerPosition) > 0;
        if (isCanShowStarAnimation)
        {
            if (targetForward)
            {
                Overtake.instance.StartAnimation();
            }
        }
        isCanShowStarAnimation = !targetForward;
    }
    private void OnApplicationPause(bool pause)
    {


        if (!pause)
        {
            // On resume the subclass resets the transform.
            ResetTransform();
        }
    }

    public void UpdateSweat(int _sweat)
    {
        sweat = _sweat;
        if (sweat > nextSweat)
        {
            // Integer division rounds down to a multiple of 100: sweat 250 sets sweatSum to 200
            // and the next threshold to 300.
            GameManager.instance.sweatSum = sweat / sweatSumLoop * sweatSumLoop;
            nextSweat = GameManager.instance.sweatSum + sweatSumLoop;
            Sweat.instance.StartAnimation();
        }
    }

    #region OnDisable Settings
    protected virtual void OnEnable()
    {
        Init();
    }
    private void OnDisable()
    {
        // With no arguments this cancels every pending Invoke on this component, including the
        // four repeating checks from Init.
        CancelInvoke();
    }
    #endregion
}
