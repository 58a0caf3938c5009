using UnityEngine;
using Mars;

public class Airship : NPCBase
{

    #region 飞艇方向

    float curSpeed;

    #endregion

    public float speed = 2;

    Diraction diraction;


    //藏起来的距离
    const float hideDistance = 300f;

    protected override void Awake()
    {
        base.Awake();

        Settings();
    }

    void Settings()
    {
    }
    protected override void Start()
    {
        base.Start();

        Init();
    }

    void Init()
    {
    }

    // Update is called once per frame
    protected override void Update()
    {
        //暂停时关闭
        if (Time.timeScale < 0.01f)
        {
            return;
        }

        base.Update();


        Moving();
    }


    void Moving()
    {
        if (!isMoving)
        {
            return;
        }

        if (Physics.Raycast(new Ray(transform.position, transform.forward), out RaycastHit raycastHit, 100f, LayerMask.GetMask(nameof(Layers.Builds), nameof(Layers.Airship))))
        {
            if (raycastHit.collider.tag == nameof(Tags.Mountain))
            {
                transform.Rotate(Vector3.up, 1f);
            }
            else
            {
                diraction = GameManager.instance.CheckLeftOrRight(transform.forward, raycastHit.collider.transform.position - transform.position);


                switch (diraction)
                {
                    //左
                    case Diraction.Left:

                        transform.Rotate(Vector3.up, 1);
                        break;
                    //右
                    case Diraction.Right:

                        transform.Rotate(Vector3.up, -1);
                        break;
                    default:

                        break;
                }
            }
        }

        transform.Translate(transform.forward * curSpeed, Space.World);
    }

    //检测状态，是否超出显示范围
    protected override void CheckStatus()
    {
        if (TranPlayer() == null)
        {
            SetMovingStatus(false);

            return;
        }

        if (Vector2.Distance(new Vector2(TranPlayer().position.x, TranPlayer().position.z), new Vector2(transform.position.x, transform.position.z)) > hideDistance)
        {

            if (AirshipManager.instance.switchAirships)
            {
                float spawnAngle = Random.value > 0.5f ?

                    Random.Range(-60f, -30f) :

                    Random.Range(30f, 60f);

                Vector3 pos = TranPlayer().transform.position + TranPlayer().rotation * Tools.RotateRound(

                    new Vector3(0, Random.Range(10f, 50f), (130 - Mathf.Abs(spawnAngle)) * hideDistance / 100 * 0.8f),

                    Vector3.zero, Vector3.up, spawnAngle);


                pos.y = Mathf.Clamp(pos.y, AirshipManager.instance.minHeight, AirshipManager.instance.maxHeight);


                transform.position = pos;

                float angle = TranPlayer().transform.eulerAngles.y;

                if (spawnAngle < 0)
                {
                    angle += Random.Range(45f, 135f);
                }
                else
                {
                    angle -= Random.Range(45f, 135f);
                }

                transform.eulerAngles = Vector3.up * angle;


                SetMovingStatus(true);


                curSpeed = speed * Random.Range(0.5f, 1.5f);

            }
            else
            {
                SetMovingStatus(false);

            }


        }
    }
}
