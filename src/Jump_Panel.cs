/*
 * Drives the in-race panel of a two-rider jump match. It lays out numbered step markers between a
 * start point and an end point, then reacts to message-center events to show the target power,
 * each rider's power and heart rate, and each rider's place on the track. Its handlers are bound
 * only while the panel is enabled, and GameManagerJump supplies the current step indices and play
 * flags. Init must run before any step update, since ChangMSGUI indexes PointList. While play is
 * on, a countdown from Time_Num runs each LateUpdate and ends the match at zero.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Jump_Panel : MonoBehaviour
{
    public static Jump_Panel instance;
    public Text RandomPowText;//随机功率输出
    public Text TimeText;
    public Button QuitBtn;
    public Transform QuitePanel;
    /// <summary>
    /// Remaining match time in seconds; 300 shows as 05:00, and TimeRun lowers it by each frame's
    /// time.
    /// </summary>
    public float Time_Num = 300;
    public bool timeflag = false;
    public Manager_JumpUI Self_UI;
    public Manager_JumpUI Other_UI;

    public Image DistanceImage;
    public RectTransform CircularImage;
    public Transform TipPanel;
    public Text mySelf;
    public List<RectTransform> PointList = new List<RectTransform>();
    public RectTransform StartPoint;
    public RectTransform EndPoint;
    public Transform PointMSG;
    public Transform GenerationPoint;
    public Transform blend;
    public RectTransform BlendRectPoint;
    /// <summary>
    /// Target power from the latest MSG_RandomDivPow message; ChangDataUI compares the local
    /// rider's power against it.
    /// </summary>
    private int self_CurDivNum;
    public Transform RedPoint;
    public Transform BluePoint;
    public Image BannerImage;
    private Color TextColor;
    private Vector3 myValue;
    private bool sameStep;
    private bool Isleft;
    private float MovePoint;
    // Start is called before the first frame update
    void Start()
    {
        // Static reference set when Start runs; if several panels start, the last one is kept.
        instance = this;
        QuitBtn.onClick.AddListener(() =>
        {
            QuitePanel.gameObject.SetActive(true);
        });
        // Keeps the designer-set text colour so ChangDataUI can restore it after turning the value
        // black.
        TextColor = mySelf.color;
    }
    private void ChangDataUI(MessageData obj)
    {
        
        // valueInt picks the side: 0 is the local rider and anything else is the opponent; twoInt
        // is power and thirdInt is heart rate. Only the local value turns black while it is below
        // the target: with a target of 200, a power of 150 shows black, and 200 restores the
        // colour.
        if (obj.valueInt == 0)
        {
            if (obj.twoInt < self_CurDivNum)
            {
                mySelf.color = Color.black;
            }
            else
            {
                mySelf.color = TextColor;
            }
            mySelf.text = obj.twoInt.ToString();
            Self_UI.ChangDataUI(obj.twoInt, obj.thirdInt);
        }
        else
        {
            Other_UI.ChangDataUI(obj.twoInt, obj.thirdInt);
        }
    }
    private void ChangDivPow(MessageData obj) 
    {
        self_CurDivNum = obj.twoInt;
        // For example, a target of 250 shows as 250W.
        RandomPowText.text = obj.twoInt.ToString() + "W";
    }
    public void Init(int count) 
    {
        float Distance = Vector2.Distance(StartPoint.position,EndPoint.position);
        Debug.Log(Distance + "长度");
        // Example: a 900-unit track with count 9 gives a spacing of 100, so markers sit at start.x
        // plus 0, 100 and so on up to 800. Coincidence then appends EndPoint at plus 900, leaving
        // PointList with count + 1 entries, and the last index means finished.
        float spacing = Distance / count;
        for (int i = 0; i < count; i++)
        {
            // Markers are placed in world space at the start point's y, and PointMSG.Init labels
            // each one i + 1.
            GameObject temp = Instantiate(PointMSG.gameObject, DistanceImage.transform);
            if (i == 0)
            {
                temp.GetComponent<RectTransform>().position = StartPoint.position;
            }
            else 
            {
                Vector2 VX = StartPoint.position;
                float _x = VX.x + spacing * i;
                Vector2 markerPos = new Vector2(_x, VX.y);
                temp.GetComponent<RectTransform>().position = markerPos;
            }
            temp.GetComponent<PointMSG>().Init(PointType.grey, i);
            PointList.Add(temp.GetComponent<RectTransform>());
        }
        Coincidence();
    }

    private void Coincidence()
    {
        blend.gameObject.SetActive(true);
        // EndPoint becomes the final index, so PointList.Count - 1 is the finishing step that
        // ChangMSGUI checks.
        PointList.Add(EndPoint);
        BlendRectPoint = blend.GetComponent<RectTransform>();
    }

    private void InitUIData(MessageData obj)
    {
        // Messages without a UserInfo are ignored; the id passed to InitUI picks which stored
        // avatar is shown.
        if(obj.valueInfo != null)
        if(obj.valueInt == 0)
        {
            Self_UI.InitUI(0,obj.valueInfo);
        }
        else
        {
            Other_UI.InitUI(1,obj.valueInfo);
        }
    }

    public void ChangMSGUI(MessageData data)
    {
        if (data.valueInt == 0)
        {
            sameStep = false;
            Isleft = true;
            // The marker follows GameManagerJump.selfDivNum rather than data.twoInt, so that index
            // must already be updated and within PointList before this message is sent.
            myValue.x = PointList[GameManagerJump.instance.selfDivNum].localPosition.x;
            MovePoint = myValue.x;
            // Each tween moves only the local x, over 0.05 seconds with a spring ease.
            iTween.MoveTo(BluePoint.gameObject, iTween.Hash(new object[]
                     {
                        "x", MovePoint, "time", 0.05f,"easeType", iTween.EaseType.spring,"islocal",true,
                     }));
            // The tip panel follows only away from the ends: with 10 points it moves for indices 3
            // through 7 and otherwise stays where it is.
            if (GameManagerJump.instance.selfDivNum >= 3 && GameManagerJump.instance.selfDivNum <= PointList.Count - 3)
            {
                iTween.MoveTo(TipPanel.gameObject, iTween.Hash(new object[]
                     {
                        "x", MovePoint, "time", 0.05f,"easeType", iTween.EaseType.spring,"islocal",true,
                     }));
            }
            iTween.MoveTo(CircularImage.gameObject, iTween.Hash(new object[]
                     {
                        "x", MovePoint, "time", 0.05f,"easeType", iTween.EaseType.spring,"islocal",true,
                     }));
            Debug.LogError(PointList[GameManagerJump.instance.selfDivNum].name);
            // Reaching the last index turns the banner blue and hides the marker's circle and
            // number; otherwise the label shows the step as index + 1.
            if (data.twoInt == PointList.Count - 1)
            {
                BannerImage.color = Color.blue;
                BluePoint.GetComponent<PointMSG>().CloseUI();
            }
            else
            {
                BluePoint.GetComponent<PointMSG>().numText.text = (GameManagerJump.instance.selfDivNum + 1).ToString();
            }
        }
        else
        {
            sameStep = false;
            Isleft = false;
            myValue.x = PointList[GameManagerJump.instance.otherDivNum].localPosition.x;
            MovePoint = myValue.x;
            iTween.MoveTo(RedPoint.gameObject, iTween.Hash(new object[]
                     {
                        "x", MovePoint, "time", 0.05f,"easeType", iTween.EaseType.spring,"islocal",true,
                     }));
            // The opponent follows the same finish rule, in red.
            if (data.twoInt == PointList.Count - 1)
            {
                BannerImage.color = Color.red;
                RedPoint.GetComponent<PointMSG>().CloseUI();
            }
            else
            {
                RedPoint.GetComponent<PointMSG>().numText.text = (GameManagerJump.instance.otherDivNum + 1).ToString();
            }
        }

        // When both riders are on the same point, a single merged marker replaces the red and blue
        // ones. sameStep is reset at the start of every call, so the split markers come back as
        // soon as the steps differ.
        if (GameManagerJump.instance.selfDivNum == GameManagerJump.instance.otherDivNum)
        {
            sameStep = true;
            myValue.x = PointList[GameManagerJump.instance.selfDivNum].localPosition.x;
            MovePoint = myValue.x;
            iTween.MoveTo(blend.gameObject, iTween.Hash(new object[]
                     {
                        "x", MovePoint, "time", 0.05f,"easeType", iTween.EaseType.spring,"islocal",true,
                     }));
            blend.GetComponent<PointMSG>().numText.text = (data.twoInt + 1).ToString();
        }
        blend.gameObject.SetActive(sameStep);
        RedPoint.gameObject.SetActive(!sameStep);
        BluePoint.gameObject.SetActive(!sameStep);
    }

    public void TimeRun()
    {
        // Example: 125.7 seconds gives 2 minutes and 5 seconds, shown as 02:05 followed by a quote
        // mark.
        int minutes = Mathf.FloorToInt(Time_Num / 60f);
        int seconds = Mathf.FloorToInt(Time_Num % 60f);

        TimeText.text = minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0') + "\"";
        // At zero, play is switched off, so LateUpdate stops calling this method once GameResult
        // has been requested.
        if (Time_Num <= 0)
        {
            TimeText.text = "00:00\"";
            GameManagerJump.instance.isplay = false;
            GameManagerJump.instance.GameResult();
        }
        else
            Time_Num -= Time.deltaTime;
    }

    private void LateUpdate()
    {
        // isplay is turned on when Ready_JumpPanel is disabled after its countdown.
        if (GameManagerJump.instance.isplay)
        {
            TimeRun();
        }
    }

    private void OnEnable()
    {
        // These handlers are removed in OnDisable, so a panel that is disabled and then re-enabled
        // registers them again.
        MessageCenter.Instance.Register(MessageName.MSG_RandomDivPow, ChangDivPow);
        MessageCenter.Instance.Register(MessageName.MSG_JumpDataUI, InitUIData);
        MessageCenter.Instance.Register(MessageName.MSG_JumpChangDataUI, ChangDataUI);
        MessageCenter.Instance.Register(MessageName.MSG_JumpChangDivUI, ChangMSGUI);
    }

    private void OnDisable()
    {
        // Removal works because delegates made from the same method on the same instance compare
        // equal to the ones that were registered.
        MessageCenter.Instance.Remove(MessageName.MSG_RandomDivPow, ChangDivPow);
        MessageCenter.Instance.Remove(MessageName.MSG_JumpDataUI, InitUIData);
        MessageCenter.Instance.Remove(MessageName.MSG_JumpChangDataUI, ChangDataUI);
        MessageCenter.Instance.Remove(MessageName.MSG_JumpChangDivUI, ChangMSGUI);
    }
}
