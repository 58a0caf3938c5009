using UnityEngine;

public abstract class NPCBase : MonoBehaviour
{
    //是否在移动
    protected bool isMoving;

    protected GameObject model;

    Transform tranPlayer;

    //检测状态，是否超出显示范围
    protected abstract void CheckStatus();

    protected virtual void Awake()
    {
        Settings();
    }

    void Settings()
    {
        model = transform.GetChild(0).gameObject;
    }
    protected virtual void Start()
    {
        Init();
    }

    void Init()
    {
        InvokeRepeating(nameof(CheckStatus), Random.value * 10, 1);
    }

    protected virtual void Update()
    {
    }

    //获取玩家Transform
    protected Transform TranPlayer()
    {
        //如果已经获取不为null直接返回
        if (tranPlayer != null)
        {
            return tranPlayer;
        }

        if (GameManager.instance == null)
        {
            return null;
        }

        if (GameManager.instance.player == null)
        {
            return null;
        }


        tranPlayer = GameManager.instance.player.transform;

        return tranPlayer;

    }


    protected void SetMovingStatus(bool _isMoving)
    {
        isMoving = _isMoving;

        model.SetActive(isMoving);
    }

}
