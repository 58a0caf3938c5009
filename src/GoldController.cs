/*
 * Flies an object through a chain of legs, one per TargetTypeInfo, following each leg's target
 * plus offset. A 2D leg eases a screen-space position toward the target's screen point and
 * converts it back to world space. A 3D leg shrinks a world-space gap to zero, so the object keeps
 * following a moving target. When the gap falls under a threshold, MoveDone either waits out the
 * leg's delay while locked onto the target or loads the next leg. After the last leg, or once the
 * target is gone, the object is handed back to ObjectPoolMag. Init must be called before
 * LateUpdate does anything.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class GoldController : MonoBehaviour
{  
  
    public TargetTypeInfo[] targetTypeInfos;
    

    /// <summary>
    /// count is the number of legs. index is the leg being flown, and the chain ends when index
    /// reaches count.
    /// </summary>
    private int count;
    private int index;

    private Vector3 startPos;
    private TargetModel targetModel;
    private Vector3 targetScreenPos;
    private Transform target;
    private Vector3 curScreenPos;
    private Vector3 offset;
    private Vector3 deltaOffset;
    private float speed;

    private bool is2D=false;
    /// <summary>
    /// While true, LateUpdate pins the object to target plus offset with no easing. This is used
    /// during a leg's delay.
    /// </summary>
    private bool isLock = false;
    /// <summary>
    /// Set by Init and cleared in OnDisable, so a pooled object stays idle until it is initialised
    /// again.
    /// </summary>
    private bool isInit = false;

    private void Awake()
    {
        Settings();
    }

    private void Settings()
    {

    }
    
    private void Start()
    {
    }

    /// <summary>
    /// The array must hold at least one entry: an empty one fails when leg 0 is loaded, and a null
    /// one fails at Length. Calling Init again restarts the chain from leg 0.
    /// </summary>
    public void Init(TargetTypeInfo[] _targetTypeInfos, Vector3 _startPos, float _localScale=1)
    {
        // The same random angle is used on all three axes, for example (120,120,120).
        transform.localEulerAngles = UnityEngine.Random.value * 360 * Vector3.one;

        transform.localScale = Vector3.one * _localScale;


        isInit = true;
         isLock = false;
        startPos = _startPos;
         targetTypeInfos = _targetTypeInfos;
         count = targetTypeInfos.Length;
         index = 0;

         UpdateTargetTypeInfoByIndex();
    }
    private bool IfTargetModel_2D(TargetModel _targetModel)
    {
        if (_targetModel == TargetModel.TargetModel_2D) { return true; } else { return false; }
    }
    private void UpdateTargetTypeInfoByIndex()
    {
        SetTargetTypeInfoByIndex(index);
    }
    private void SetTargetTypeInfoByIndex(int _index)
    {
        InitTo(targetTypeInfos[_index]);
    }

    /// <summary>
    /// Loads one leg. curScreenPos holds screen coordinates for a 2D leg but a world position for a
    /// 3D leg. Only the 3D path uses the deltaOffset set here.
    /// </summary>
    public void InitTo(TargetTypeInfo _targetTypeInfo)
    {
        targetModel = _targetTypeInfo.targetModel;
        target = _targetTypeInfo.target;
        offset = _targetTypeInfo.offset;
        speed = _targetTypeInfo.speed;

        is2D = IfTargetModel_2D(targetModel);


        if (index == 0)
        {
            // Leg 0 starts from the start position given to Init. Later legs start from wherever
            // the previous leg left the object.
            curScreenPos = is2D ? Camera.main.WorldToScreenPoint(startPos) : startPos;
        }
        else
        {
            curScreenPos = is2D ? Camera.main.WorldToScreenPoint(transform.position) : transform.position;
        }

        // For 3D legs the offset between target and object shrinks toward zero, so the object
        // keeps following a moving target; the first leg starts from the given start position.
        deltaOffset = target.position +offset - (index == 0 ? startPos : transform.position);
    }

    private void onupdate_2D(Vector3 _value)
    {
        Debug.Log("onupdate_2D      " + _value);

        curScreenPos = _value;
        transform.position = Camera.main.ScreenToWorldPoint(curScreenPos);
    }
    private void onupdate_3D(Vector3 _value)
    {
        Debug.Log("onupdate_3D      " + _value);

        deltaOffset = _value;
        transform.position = target.position + offset - deltaOffset;
    }

    private void Update()
    {
        
    }
    /// <summary>
    /// The object is detached from its parent before it goes back to the pool.
    /// </summary>
    private void Return()
    {
        transform.parent = null;
        ObjectPoolMag._instance.Return(gameObject);
    }
    /// <summary>
    /// A target that has been destroyed compares equal to null in Unity, which ends the chain early
    /// and returns the object to the pool.
    /// </summary>
    private void LateUpdate()
    {
        if (!isInit) { return; }

        if (target == null)
        {
            Return();
            return;
        }

        if (isLock)
        {
            targetScreenPos = is2D ? Camera.main.WorldToScreenPoint(target.position+ offset) : target.position + offset;
            curScreenPos = targetScreenPos;
            transform.position = is2D ? Camera.main.ScreenToWorldPoint(curScreenPos) : curScreenPos;
            return;
        }

        UpdateByVector3();
    }
    /// <summary>
    /// Both branches move a fixed fraction, 0.1 times speed, of the remaining gap each frame, so
    /// the approach depends on frame rate. With speed 1, a 100 pixel 2D gap becomes 90, then 81,
    /// and so on. It drops under the 10 pixel threshold after about 22 frames. Lerp and Slerp clamp
    /// the fraction at 1, so any speed of 10 or more snaps in a single frame.
    /// </summary>
    private void UpdateByVector3()
    {
        targetScreenPos = is2D ? Camera.main.WorldToScreenPoint(target.position+ offset) : target.position + offset;

        if (is2D)
        {
            curScreenPos = Vector3.Lerp(curScreenPos, targetScreenPos, 0.1f * speed);
            transform.position = Camera.main.ScreenToWorldPoint(curScreenPos);

            deltaOffset =  targetScreenPos - curScreenPos ;
        }
        else
        {
            deltaOffset = Vector3.Slerp(deltaOffset, Vector3.zero, 0.1f * speed);
            transform.position = target.position + offset - deltaOffset;
        }


        // The thresholds differ because the 2D gap is measured in pixels and the 3D gap in world
        // units.
        if (deltaOffset.magnitude < (is2D ? 10f : 0.2f))
        { 
            MoveDone();
        }
    }

    /// <summary>
    /// The delay read here belongs to the leg just finished, not to the leg about to start.
    /// </summary>
    private void MoveDone()
    {
        index++;

        if (index == count)
        {
            Return();
            return;
        }

        // With no delay set, the next target is loaded at once.
        if (targetTypeInfos[index-1].delay > 0)
        {
            // ResumeUpdate is called by name once the delay ends. It unlocks the object and loads
            // the next leg.
            isLock = true;
            Invoke("ResumeUpdate", targetTypeInfos[index-1].delay);
        }
        else
        {
            UpdateTargetTypeInfoByIndex();
        }
    }
    private void ResumeUpdate()
    {
        isLock = false;
        UpdateTargetTypeInfoByIndex();
    }

    private void OnDisable()
    {
        isInit = false;
    }
    private void OnEnable()
    {
    }
}
