/*
 * Wraps the rider's Animator by checking layer-0 state names, setting the Speed float, firing one
 * named trigger per riding pose, and computing a roll lean from the FL target's yaw. Rider calls
 * GetRiderAngle every LateUpdate and adds the result to the model's roll. FL is assigned by
 * Rider's CreateTargetPoint, with a lookup of a TargetPoint child in Awake as a fallback.
 */
using DG.Tweening;
using UnityEngine;

public class RiderAnimatorController : MonoBehaviour
{
    PlayerBase playerBase;
    Animator   animator;
    public Transform FL;

    /// <summary>
    /// Divisor in the lean's lerp factor: a difference of 18 degrees closes by 0.1 per call.
    /// </summary>
    public float angleSpeed = 180.0f;

    Vector3 _newAngle = Vector3.zero;
    float   lastAngleValue;
    float   curAngleValue;
    string  LastAnima;
    
    void Awake()
    {
        Settings();
    }
    
    void Settings()
    {
        animator    = gameObject.GetComponentInChildren<Animator>();
        playerBase  = gameObject.GetComponentInParent<PlayerBase>();
        if(FL == null)
        {
            FL = transform.Find("TargetPoint");
        }
    }

    public bool GetIfAnimatorStateInfo_IsName(string _name)
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName(_name);
    }

    void Start()
    {}

    void Update()
    {
    }


    /// <summary>
    /// Yaw 0–90 is used as is, 270–360 maps to -90–0, and 90–270 gives no lean. For example, yaw
    /// 350 becomes -10, velocity 5 scales it to -5, and the lean moves toward 5 faster the further
    /// off it is, clamped to ±20. In idle the stored lean decays 10% per call while 0 is returned.
    /// </summary>
    public float GetRiderAngle()
    {
        if(!FL) { return 0; }

        if(GetIfAnimatorStateInfo_IsName("idle"))
        {
            _newAngle.z = Mathf.Lerp(_newAngle.z, 0, 0.1f);
            return 0;
        }

        curAngleValue = FL.localEulerAngles.y;
        if (curAngleValue > 90)
        {
            if (curAngleValue > 270)
            {
                curAngleValue -= 360;
            }
            else
            {
                return 0;
            }
        }

        if (Mathf.Approximately(lastAngleValue, -curAngleValue))
        {
            return 0;
        }

        if(playerBase)
        {
            curAngleValue *= Mathf.Clamp(playerBase.velocityMagnitude, 0, 10) / 10.0f;
        }

        lastAngleValue  = -curAngleValue;

        _newAngle.z = Mathf.Lerp(_newAngle.z , lastAngleValue , Mathf.Abs(_newAngle.z - lastAngleValue) / angleSpeed);
        _newAngle.z = Mathf.Clamp(_newAngle.z, -20, 20);
        return _newAngle.z;
    }

    public void UpdateSpeed(float _sp)
    {
        animator.SetFloat("Speed", _sp);
    }

    public void Idle(bool isForce = false)
    {
        LastAnima = "Idle";
        animator.SetTrigger(LastAnima);
    }

    public void Maintain(bool isForce = false)
    {
        LastAnima = "Maintain";
        animator.SetTrigger(LastAnima);
    }

    public void SimplePedalLoop(bool isForce = false)
    {
        LastAnima = "SimplePedalLoop";
        animator.SetTrigger(LastAnima);
    }

    public void StartRide(bool isForce = false)
    {
        LastAnima = "StartRide";
        animator.SetTrigger(LastAnima);
    }

    public void StandRide(bool isForce = false)
    {
        LastAnima = "StandRide";
        animator.SetTrigger(LastAnima);
    }

    public void SitRide(bool isForce = false)
    {
        LastAnima = "SitRide";
        animator.SetTrigger(LastAnima);
    }
    
    public void DrinkingRide(bool isForce = false)
    {
        LastAnima = "DrinkingRide";
        animator.SetTrigger(LastAnima);
    }

    public void Win(bool isForce = false)
    {
        LastAnima = "Win";
        animator.SetTrigger(LastAnima);
    }

    void Lose(bool isForce = false)
    {
        LastAnima = "Lose";
        animator.SetTrigger(LastAnima);
    }
    
    /// <summary>
    /// Fires the Idle trigger on each enable once Awake has found a PlayerBase parent.
    /// </summary>
    void OnEnable()
    {
        if (playerBase)
        {
            Idle(true);
        }
    }
}
