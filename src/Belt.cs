/*
 * Runs one side of a conveyor-belt race between two riders, males[0] (self) and males[1] (other).
 * Awake subscribes to the "Move", "Date", "MSG_PlayBtn" and "ChangClothes" messages, which set the
 * push speed and direction, the animation and belt-scroll values, the running flag and each
 * rider's outfit. While the static offStart flag is true, Update tilts the belt in timed steps,
 * scrolls its texture, slides both riders and checks whether either rider has dropped off. The
 * first drop reports the result over the message center and Flutter bridge, then ends the round.
 */
using System.Collections.Generic;
using UnityEngine;

public class Belt : MonoBehaviour
{
    /// <summary>
    /// Static, so one MSG_PlayBtn message starts or stops every Belt instance together;
    /// Ganper_Resultado also sets it false when a round ends.
    /// </summary>
    private static bool offStart = false;
    /// <summary>
    /// Accumulated texture offset for the belt surface; MaterMove keeps adding to it each frame
    /// while the belt runs.
    /// </summary>
    [HideInInspector] Vector2 beltvalue1;
    [HideInInspector] Vector2 beltvalue2;
    private Transform belt;

    public GameObject[] males;
    public GameObject[] belts;

    /// <summary>
    /// Target tilt in degrees around the belt's local X axis; BeltMoving raises it in steps of 3 up
    /// to 30 and eases the belt toward it.
    /// </summary>
    private float angle;
    private Vector3 curEuler;
    public GameObject SmallSplash_SizeC;
    public GameObject BigSplash;

    /// <summary>
    /// Both are written together by PlayerMove; GetPlayer picks which rider is pushed forward and
    /// speed sets how fast.
    /// </summary>
    private PlayerType GetPlayer;
    private float speed;
    private Material mesh_self;
    public PlayerType AnimGetPlayer;
    public UltimateRope rope;
    GameObject go;
    /// <summary>
    /// Last power_num from the "Date" message, passed straight to Animator_Play.
    /// </summary>
    private int AnimNum;

    /// <summary>
    /// Handlers are registered here, before any Start runs. The child "belt" and
    /// "belt/Belt_shusongdai" with a MeshRenderer must exist, or the chained lookup throws.
    /// </summary>
    private void Awake()
    {
        MessageCenter.Instance.Register("Move", PlayerMove);
        MessageCenter.Instance.Register("Date", Player_Date);
        MessageCenter.Instance.Register("MSG_PlayBtn", PlayGame);
        MessageCenter.Instance.Register("ChangClothes", ChangClothes);
        belt = transform.Find("belt");
        mesh_self = transform.Find("belt/Belt_shusongdai").GetComponent<MeshRenderer>().material;
    }

    /// <summary>
    /// valueInt 0 dresses the self rider and any other value dresses the other rider. Each side
    /// returns early once its DressUpController is set, so a side gets at most one outfit. Sex 0
    /// loads DressUp_0 and any other value loads DressUp_1.
    /// </summary>
    private void ChangClothes(MessageData obj)
    {
        if (obj.valueInt == 0)
        {
            Debug.Log(OperationsManager.instance.selfinfo.roleStyleInfo + "" + OperationsManager.instance.selfinfo.sex);
            if (GameManager_Start.instance.selfDress != null)
            {
                return;
            }

            //加载骑行服
            if (OperationsManager.instance.selfinfo.sex == 0)
            {
                go = Instantiate<GameObject>(Resources.Load<GameObject>("Rope/DressUp_0"));
            }
            else
            {
                go = Instantiate<GameObject>(Resources.Load<GameObject>("Rope/DressUp_1"));
            }
            // Parenting under the rider and zeroing the local pose makes the outfit move with the
            // Translate calls in KongzhiManage.
            go.transform.parent = males[0].transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            // Animator_Play does nothing until animator_self and animator_other are both set, so
            // both sides must be dressed before riders animate.
            GameManager_Start.instance.animator_self = go.GetComponent<Animator>();
            GameManager_Start.instance.selfDress = go.GetComponent<DressUpController>();
            GameManager_Start.instance.selfDress.UpdateRider3DClothes(OperationsManager.instance.selfinfo.sex.ToString(), Global.GetRoleRiderStyle(OperationsManager.instance.selfinfo.roleStyleInfo));
        }
        else
        {
            if (GameManager_Start.instance.otherDress != null)
            {
                return;
            }

            //加载骑行服
            if (OperationsManager.instance.otherinfo.sex == 0)
            {
                go = Instantiate<GameObject>(Resources.Load<GameObject>("Rope/DressUp_0"));
            }
            else
            {
                go = Instantiate<GameObject>(Resources.Load<GameObject>("Rope/DressUp_1"));
            }
            // Same setup as the self branch, but parented under males[1] and stored in the other
            // slots of GameManager_Start.
            go.transform.parent = males[1].transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            GameManager_Start.instance.animator_other = go.GetComponent<Animator>();
            GameManager_Start.instance.otherDress = go.GetComponent<DressUpController>();
            GameManager_Start.instance.otherDress.UpdateRider3DClothes(OperationsManager.instance.otherinfo.sex.ToString(), Global.GetRoleRiderStyle(OperationsManager.instance.otherinfo.roleStyleInfo));
        }
    }

    private void PlayGame(MessageData obj)
    {
        // Copies the flag from the message; the same "MSG_PlayBtn" message with false is sent by
        // Ganper_Resultado to stop play.
        offStart = obj.valueBool;
    }

    /// <summary>
    /// Parameter names are hashed once so the SetInteger and SetTrigger calls skip string lookups.
    /// </summary>
    int StandRide = Animator.StringToHash("StandRide");
    int victory = Animator.StringToHash("victory");
    float Self_sudu, Other_sudu;
    private void Player_Date(MessageData obj)
    {
        // Only a Self belt receiving id 0 stores into Self_sudu; every other combination,
        // including id 1 on a Self belt, stores into Other_sudu.
        if (AnimGetPlayer == PlayerType.Self && obj.valueInt == 0)
        {
            Self_sudu = obj.valueDate.speed;
            AnimNum = obj.valueDate.power_num;
            Animator_Play(obj.valueInt, AnimNum);
        }
        else
        {
            Other_sudu = obj.valueDate.speed;
            AnimNum = obj.valueDate.power_num;
            Animator_Play(obj.valueInt, AnimNum);
        }
    }

    /// <summary>
    /// 根据功率动态播放改变速度
    /// </summary>
    /// <param name="id"></param>
    public void Animator_Play(int id, int animNum)
    {
        // Both animators must exist. A Self belt with id 0 drives the self animator, and every
        // other case drives the other animator. All three range branches write animNum unchanged,
        // so the 0 and 350 bounds don't alter the value StandRide receives.
        if (GameManager_Start.instance.animator_self != null && GameManager_Start.instance.animator_other != null)
        {
            if (AnimGetPlayer == PlayerType.Self && id == 0)
            {
                if (animNum <= 0)
                {
                    GameManager_Start.instance.animator_self.SetInteger(StandRide, animNum);
                }
                else if (animNum > 0 && animNum <= 350)
                {
                    GameManager_Start.instance.animator_self.SetInteger(StandRide, animNum);
                }
                else
                {
                    GameManager_Start.instance.animator_self.SetInteger(StandRide, animNum);
                }
            }
            else
            {
                if (animNum <= 0)
                {
                    GameManager_Start.instance.animator_other.SetInteger(StandRide, animNum);
                }
                else if (animNum > 0 && animNum <= 350)
                {
                    GameManager_Start.instance.animator_other.SetInteger(StandRide, animNum);
                }
                else
                {
                    GameManager_Start.instance.animator_other.SetInteger(StandRide, animNum);
                }
            }
        }
    }

    public List<Transform> Nodes = new List<Transform>();
   

    void Start()
    {
        // Caches the belt's starting rotation so BeltMoving eases from the scene's tilt rather
        // than from zero.
        curEuler = belt.transform.localEulerAngles;
    }

    void Update()
    {
        // Both steps run only while a round is active, so riders, belt and the result check all
        // freeze together when offStart clears.
        if (offStart)
        {
            KongzhiManage();
            Ganper_Resultado();
        }
    }

    /// <summary>
    /// 控制
    /// </summary>
    void KongzhiManage()
    {
        // Tilt and texture update first, then riders move. The clamp only caps the top speed, so
        // negative speeds pass through and reverse the push.
        BeltMoving();
        MaterMove();
        if (GetPlayer == 0)
        {
            if (speed > 1.4f)
            {
                speed = 1.4f;
            }

            // The chosen rider moves forward and the opponent moves back by the same amount, so
            // the pair shifts together. At the 1.4 cap each moves 0.7 units per second.
            males[0].transform.Translate(Vector3.forward * speed * 0.5f * Time.deltaTime);
            males[1].transform.Translate(Vector3.back * speed * 0.5f * Time.deltaTime);
        }
        else
        {
            if (speed > 1.4f)
            {
                speed = 1.4f;
            }

            males[1].transform.Translate(Vector3.forward * speed * 0.5f * Time.deltaTime);
            males[0].transform.Translate(Vector3.back * speed * 0.5f * Time.deltaTime);
        }
    }

    /// <summary>
    /// 传送带
    /// </summary>
    public void MaterMove()
    {
        // The offset applied here is the value from the previous frame; the increment below takes
        // effect on the next call. A Self belt skips the add when Self_sudu is 0.
        mesh_self.SetTextureOffset("_MainTex", beltvalue1);
        if (AnimGetPlayer == PlayerType.Self)
        {
            if (Self_sudu != 0)
            {
                beltvalue1 += Vector2.down * Self_sudu * 0.5f * Time.deltaTime;
            }
        }
        else
        {
            beltvalue1 += Vector2.down * Other_sudu * 0.5f * Time.deltaTime;
        }
    }

    float angletime;
    bool changangle;

    /// <summary>
    /// 传送带升降
    /// </summary>
    void BeltMoving()
    {
        // Every 10 seconds of running the target grows by 3 degrees while below 30. Starting from
        // 0 it reaches 30 after ten steps, about 100 seconds.
        angletime += Time.deltaTime;
        if (angletime >= 10 && angle < 30) //传送带随时间运动
        {
            angle += 3;
            angletime = 0;
            OperationsManager.instance.angle = angle;
            changangle = true;
        }

        // Once the belt has settled on the target it returns early, and no slope message goes out
        // until the next step.
        if (Mathf.Approximately(curEuler.x, angle))
        {
            return;
        }

        // Lerp by deltaTime closes a fraction of the gap each frame, about 1/60 at 60 fps, so the
        // belt eases in and slows near the target.
        curEuler.x = Mathf.Lerp(curEuler.x, angle, Time.deltaTime);
        belt.transform.localEulerAngles = curEuler;

        //坡度变化
        if (changangle)
        {
            // Sent at most once per tilt step, with the new angle, for example "slope:6" after the
            // second step.
            UnityMessageManager.Instance.SendMessageToFlutter("slope:" + OperationsManager.instance.angle);
            changangle = false;
        }
    }

    bool awaitingResult = true;

    public void Ganper_Resultado()
    {
        if (awaitingResult)
        {
            // A rider whose local y reaches -0.3 has fallen off, and the other rider wins. Both
            // checks can pass in the same frame, in which case both results are sent.
            if (males[0].transform.localPosition.y <= -0.3f || males[1].transform.localPosition.y <= -0.3f)
            {
                if (males[1].transform.localPosition.y <= -0.3f)
                {
                    // males[1] fell, so self wins: the camera targets males[0] with valueInt 1,
                    // which GameManager_Start treats as the win view.
                    MessageCenter.Instance.Send("ChangeCam", new MessageData(males[0], 1));
                    MessageCenter.Instance.Send("Competition", new MessageData(true));
                    GameManager_Start.instance.animator_self.SetTrigger(victory);
                }

                if (males[0].transform.localPosition.y <= -0.3f)
                {
                    // males[0] fell: the camera targets males[1] with valueInt 0, which selects
                    // the lose view.
                    MessageCenter.Instance.Send("ChangeCam", new MessageData(males[1], 0));
                    MessageCenter.Instance.Send("Competition", new MessageData(false));
                    GameManager_Start.instance.animator_other.SetTrigger(victory);
                }

                // Round teardown: stops every belt, shows the splash and deletes the rope, then
                // notifies "QiQiuChange".
                MessageCenter.Instance.Send("MSG_PlayBtn", new MessageData(false));
                offStart = false;
                BigSplash.SetActive(true);
                // awaitingResult is only ever cleared, so this instance reports one result.
                awaitingResult = false;
                rope.DeleteRope(false, true);
                
                MessageCenter.Instance.Send("QiQiuChange", new MessageData(false));
            }
        }
    }

    public void PlayerMove(MessageData data)
    {
        // valueFloat becomes the push speed, clamped to 1.4 in KongzhiManage, and playerType
        // chooses which rider is pushed forward.
        speed = data.valueFloat;
        GetPlayer = data.playerType;
    }
}
