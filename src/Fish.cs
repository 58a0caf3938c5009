using UnityEngine;
using Mars;

public class Fish : NPCBase
{
    #region 鱼的方向

    //上下方向
    float speedBysize;


    #endregion

    public float speed = 1;

    Diraction diraction;


    //藏起来的距离
    const float hideDistance = 200f;

    float size = 1;

    float movingY;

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
        SetSpeedBySize();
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

    //根据大小设置非水平速度
    void SetSpeedBySize()
    {
        size = Random.Range(1f, 3f);


        speedBysize = speed * size;

        transform.localScale = Vector3.one * size;

        movingY = 0f;



    }

    void Moving()
    {
        if (!isMoving)
        {
            return;
        }

        if (Physics.Raycast(new Ray(transform.position, transform.forward), out RaycastHit raycastHit, 100 * speedBysize, LayerMask.GetMask(nameof(Layers.Underwater), nameof(Layers.Wall), nameof(Layers.Road))))
        {
            switch (raycastHit.collider.tag)
            {
                case nameof(Tags.TopWall):
                {
                    if (transform.position.y > FishManager.instance.maxHeight)
                    {
                        movingY = 0f;
                        transform.Rotate(Vector3.up, speedBysize);
                    }
                    else
                    {
                        movingY = .1f;
                    }
                }
                break;

                case nameof(Tags.BottomWall):
                {
                    if (transform.position.y < FishManager.instance.minHeight)
                    {
                        movingY = 0f;
                        transform.Rotate(Vector3.up, speedBysize);
                    }
                    else
                    {
                        movingY = -.1f;
                    }
                }
                break;

                default:
                {
                    movingY = 0f;

                    diraction = GameManager.instance.CheckLeftOrRight(transform.forward, raycastHit.collider.transform.position - transform.position);

                    switch (diraction)
                    {

                        //左
                        case Diraction.Left:


                            transform.Rotate(Vector3.up, speedBysize);


                            break;
                        //右
                        case Diraction.Right:


                            transform.Rotate(Vector3.up, -speedBysize);


                            break;
                        default:

                            break;

                    }
                }
                break;
            }
        }
        else
        {
            movingY = 0f;
        }

        Vector3 forward = transform.forward + Vector3.up * movingY;

        transform.Translate(forward * speedBysize, Space.World);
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

            if (FishManager.instance.switchFishes)
            {
                float spawnAngle = Random.value > 0.5f ?

                    Random.Range(-60f, -30f) :



                    Random.Range(30f, 60f);

                Vector3 pos = TranPlayer().transform.position + TranPlayer().rotation * Tools.RotateRound(

                    new Vector3(0, Random.Range(10f, 50f), (130 - Mathf.Abs(spawnAngle)) * hideDistance / 100 * 0.8f * speedBysize),



                    Vector3.zero, Vector3.up, spawnAngle);

                pos.y = Random.Range(FishManager.instance.minHeight, FishManager.instance.maxHeight);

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

                SetSpeedBySize();
            }
            else
            {
                SetMovingStatus(false);
            }

        }
    }
}
