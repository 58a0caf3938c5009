using UnityEngine;

public class Jumper : CharacterBase
{
    public int countTarget;

    public int count;

    public ExerciseType exerciseType = ExerciseType.Rope_skipping;

    Animator animator;

    //等比例加速动画播放后，存在不同步情况，通过提高动画最低播放数得以解决
    float speedNomal = .3f;

    const int maxCountOnSeconds = 7;

    int lastCountTarget;

    protected override void Awake()
    {
        base.Awake();

        Settings();
    }

    void Settings()
    {
        animator = GetComponentInChildren<Animator>();
    }
    protected override void Start()
    {
        base.Start();

    }

    void Init()
    {
        FadeIn();



        countTarget = -1;


        InvokeRepeating(nameof(CheckZombie), 1, 1);
    }

    //设置出场效果
    void FadeIn()
    {

        Debug.Log(name + "   " + isPlayer);

        if (RopeSkippingManager.instance.jumpInfoIndex == 0 && !isPlayer)
        {
            return;

        }

        EffectSystem.instance.LaunchFlash(transform.position + Vector3.up, transform.rotation, transform);

        transform.localScale = new Vector3(0, 1, 0);

        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", Vector3.one,
            "time", 1f,
            "delay", .5f,
            "esayType", iTween.EaseType.easeInOutElastic
            ));
    }

    void CheckZombie()
    {
        if (isPlayer)
        {
            return;

        }

        RopeSkippingManager.instance.CheckZombie(se, name);

    }

    //动画控制器get数据后算法处理通知，跳动计数目标+1，通过这个目标与当前控制器中数量(count)对比来控制速度(赶到目标)
    //例：服务器上报次数15，当前目标8，当前count7，15-8=7次，1s 7次，0.3f*7=2.1，但速度最大容许1.5f，说明此时为“赶，多个跳速*1.5”状态，
    //继续累加到目标14（1.5f）速度降下来，但是里面有的细节需要中和下，15到了，count+1再16，0.3*1=0.3速度降下来可以正常计算(由此比1.也是保证出set个数正常值的必要处理)
    public void UpdateCount(int _nextCountTarget)
    {

        //第一次进入更新计数时,同步当前计数到歌曲节奏点
        if (countTarget == -1)
        {
            countTarget = _nextCountTarget;

            //又因为这个countTarget是根据歌曲的中，的计数点数，而歌曲较第一个节拍早播放了2个左右的跳，玩家已经比较随意的在跳了，所以玩家的跳速以AI为准
            count = countTarget - (isPlayer ? 0 : 2);

            lastCountTarget = _nextCountTarget;

            //设置速度
            SetSpeed(_nextCountTarget);

            //播放一次
            SetAnimatorCount(1);

            return;
        }

        if (_nextCountTarget <= countTarget)
        {
            return;

        }

        if (_nextCountTarget - count > 10)
        {
            count = _nextCountTarget - 10;

        }

        SetSpeed(_nextCountTarget);

        countTarget = _nextCountTarget;

        if (lastCountTarget == _nextCountTarget)

        {
            SetAnimatorCount(0);

        }
        else if (count < countTarget && !GetIfAnimatorStateInfo_IsName("ropeSkip"))


        {
            SetAnimatorCount(1);
        }

    

        lastCountTarget = _nextCountTarget;

        //玩家获取计数，计数垫后一个，玩家计数快播完时再次获取数据进设置计数（造成的快速完了依旧）
        //解决乱模型的方法：设置延时（计数获取后数秒没有再获取）关闭一下模型
        if (isPlayer&& RopeSkippingManager.instance.isUseDevice)
        {
            CancelInvoke(nameof(StopJump));

            Invoke(nameof(StopJump), .8f);
        }
    }



    /// <summary>
    /// 设置跳速
    /// </summary>
    /// <param name="_nextCountTarget"></param>
    void SetSpeed(int _nextCountTarget)
    {
        float speedGap = (_nextCountTarget - count) * speedNomal;

        speedGap = Mathf.Clamp(speedGap, 1, 1.5f);

        animator.speed = speedGap;

    }

    void StopJump()
    {
        count = countTarget;
    }

    public bool GetIfAnimatorStateInfo_IsName(string _name)
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName(_name);
    }


    public void RopeSkippingEnd()
    {
        count++;

        if (count >= countTarget)
        {
            count = countTarget;

            SetAnimatorCount(0);
        }
    }


    void UpdateAnimatorCount()
    {
        SetAnimatorCount(count);
    }


    void SetAnimatorCount(int _count)
    {
        animator.SetInteger("Count", _count);
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        Init();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

    }

}
