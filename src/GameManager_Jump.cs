/*
 * Runs a hold-to-charge jumping game. Init spawns the player, a waypoint list and two platforms
 * placed at a random distance and angle from a marker. LateUpdate times how long Space is held
 * while growing the platform picked by OneFlag or TwoFlag, and releasing Space turns that time
 * into a target point. After a 0.1 s delay, JumpDiv moves the player along an iTween arc when
 * JumpFlag is set, otherwise along a path that drops 10 units and ends in GameOver. DivingMove
 * repositions a platform, steering placements toward each waypoint in turn.
 */
using DG.Tweening;
using Mars;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_Jump : MonoBehaviour
{
    private Transform Start_Point;
    private Transform PointList;

    /// <summary>
    /// Platform scale captured in Init and restored on both platforms whenever Space is released.
    /// </summary>
    private Vector3 Start_Div=new Vector3(0,0,0);
    private float StorageTime;
    private Rigidbody PlayerRig;
    private Transform Guide;
    private Transform CurrentDiv;
    private bool RandFlag;

    private Vector3 pos;
    private float Ran_Angle;
    private int Num;
    public bool playGame;
    public int minDisValue;
    public int maxDisValue;
    public int minAngValue;
    public int maxAngValue;
    public Read_JumpUI jumpui;
    /// <summary>
    /// Units of jump distance per second that Space is held.
    /// </summary>
    private float PlayerPower=7;
    private Vector3 DisPos;
    private Vector3 EndPos;

    [HideInInspector]
    public List<Transform> DivList=new List<Transform>();
    [HideInInspector]
    public List<Transform> Point_tranPos = new List<Transform>();
    [HideInInspector]
    public Transform NextDiv;
    [HideInInspector]
    public Transform Player;
    [HideInInspector]
    public bool JumpFlag;
    [HideInInspector]
    public bool ScalePlay;
    [HideInInspector]
    public int Count;
    [HideInInspector]
    public bool OneFlag=true;
    public static GameManager_Jump Instance;
    [HideInInspector]
    public Transform DivingPlatform_init;
    [HideInInspector]
    public Transform DivingPlatform_Other;
    [HideInInspector]
    public Transform center;
    [HideInInspector]
    public bool TwoFlag;
    [HideInInspector]
    public Camera CamMain;
    [HideInInspector]
    public Vector3[] paths;
    private System.Random ran = new System.Random();
    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so Instance is still null for any script that reads it before this Start
        // runs.
        Instance = this;
        Guide = GameObject.Find("Guide").transform;
        Init();
    }
    public void Init()
    {
        PointList = Instantiate(Resources.Load<GameObject>("Jump/PointList").transform);
        Start_Point = Instantiate(Resources.Load<GameObject>("Jump/Start_Point").transform);
        Player = Instantiate(Resources.Load<GameObject>("Jump/Player").transform);
        PlayerRig=Player.GetComponent<Rigidbody>();
        Player.position = Start_Point.position;
        center = Instantiate(Resources.Load<GameObject>("Jump/MarkPoint").transform);
        center.position = Start_Point.position;
        Guide.position = Player.position;
        // Each child of the spawned PointList becomes a waypoint, in child order; Count indexes
        // the current one.
        for (int i=0;i< PointList.childCount; i++)
        {
            Point_tranPos.Add(PointList.GetChild(i));
        }
        // Needs at least one waypoint, or this index throws.
        center.LookAt(Point_tranPos[Count]);
        float Ran_diving = RandomDiving();
        float Ran_Angle = RandomAngle();
        // The random distance and angle go to Tools.RotateRound with a forward offset, and the
        // result is turned by center's rotation and added to center's position; these locals hide
        // the fields pos and Ran_Angle, which stay at their defaults until DivingMove runs.
        Vector3 pos = center.position + center.rotation * Tools.RotateRound(Vector3.forward * Ran_diving, Vector3.zero, Vector3.up, Ran_Angle);
        DivingPlatform_init = Instantiate(Resources.Load<GameObject>("Jump/DivingPlatform_init").transform);
        DivingPlatform_init.position = pos;
        DivingPlatform_init.tag = "One";
        Player.LookAt(DivingPlatform_init);

        float Ran_diving_Other = RandomDiving();
        float Ran_Angle_Other = RandomAngle();
        Vector3 pos_Other = center.position + center.rotation * Tools.RotateRound(Vector3.forward * Ran_diving_Other, Vector3.zero, Vector3.up, Ran_Angle_Other);
        DivingPlatform_Other = Instantiate(Resources.Load<GameObject>("Jump/DivingPlatform_init").transform);
        DivingPlatform_Other.name = "DivingPlatform_Other";
        DivingPlatform_Other.position = pos_Other;
        DivingPlatform_Other.tag = "Two";
        Start_Div = DivingPlatform_init.localScale;

        DivList.Add(DivingPlatform_init);
        DivList.Add(DivingPlatform_Other);
        // The second platform starts hidden, and NextDiv starts as the first platform.
        DivingPlatform_Other.gameObject.SetActive(false);
        NextDiv = DivList[0];
    }
    public void DivingMove(int count)
    {
        float Ran_diving = RandomDiving();
        if (!RandFlag)
        {
            Ran_Angle = RandomAngle();
        }
        else
        {
            Ran_Angle = 0;
        }
        pos = center.position + center.rotation * Tools.RotateRound(Vector3.forward * Ran_diving, Vector3.zero, Vector3.up, Ran_Angle);
        // Height is fixed at 2.4 whatever the offset gives.
        pos = new Vector3(pos.x, 2.4f, pos.z);
        // Within twice maxDisValue of the waypoint, the next call uses angle 0, so it aims
        // straight at the waypoint center faces; within maxDisValue the waypoint counts as
        // reached, the flag clears and Count advances, wrapping to 0 after the last one, e.g. with
        // 4 waypoints Count goes 3 then 0.
        if (Vector3.Distance(pos, Point_tranPos[Count].position) <= maxDisValue*2)
        {
            RandFlag = true;
        }
        if (Vector3.Distance(pos, Point_tranPos[Count].position) <= maxDisValue)
        {
            RandFlag = false;
            Count++;
            if (Count == Point_tranPos.Count)
            {
                Count = 0;
            }
            center.LookAt(Point_tranPos[Count]);
        }
        DivList[count].position = pos;
    }
    private float RandomAngle()
    {
        // System.Random.Next excludes its upper bound, so maxAngValue is never returned, and it
        // throws if the minimum exceeds the maximum; RandomDiving behaves the same way.
        return ran.Next(minAngValue,maxAngValue);
    }
    private float RandomDiving()
    {
        return ran.Next(minDisValue,maxDisValue);
    }

    private void LateUpdate()
    {
        if (playGame)
        {
            // Release is checked before hold, so on the release frame the jump uses the time
            // gathered so far before the counter resets.
            if (Input.GetKeyUp(KeyCode.Space))
            {
                jump(StorageTime);
                StorageTime = 0;
                DivList[0].localScale = Start_Div;
                DivList[1].localScale = Start_Div;
            }
            if (Input.GetKey(KeyCode.Space))
            {
                StorageTime += Time.deltaTime;
                if (ScalePlay)
                {
                    if (OneFlag)
                    {
                        CurrentDiv = DivList[1];
                        NextDiv = DivList[0];
                        if (DivList[1].localScale.y < 1)
                        {
                            DivList[1].localScale = new Vector3(DivList[1].localScale.x, 1, DivList[1].localScale.z);
                        }
                        else
                        {
                            // Subtracting a negative y raises y by 0.5 per second held, e.g. 2 s
                            // adds 1; a y below 1 is first snapped to 1.
                            DivList[1].localScale -= new Vector3(0, -1, 0) * 0.5f * Time.deltaTime;
                        }
                    }
                    // If both flags are set, this block runs last and its NextDiv choice wins.
                    if (TwoFlag)
                    {

                        CurrentDiv = DivList[0];
                        NextDiv = DivList[1];
                        if (DivList[0].localScale.y < 1)
                        {
                            DivList[0].localScale = new Vector3(DivList[0].localScale.x, 1, DivList[0].localScale.z);
                        }
                        else
                        {
                            DivList[0].localScale -= new Vector3(0, -1, 0) * 0.5f * Time.deltaTime;
                        }
                    }
                }

            }
        }
    }
    private void jump(float time)
    {
        // E.g. holding 1.5 s gives 10.5 units straight ahead along the player's facing; the arc's
        // middle point sits halfway between start and end at height 5.
        float diving=time*PlayerPower;
        EndPos = Player.position + Player.rotation * Tools.RotateRound(Vector3.forward * diving, Vector3.zero, Vector3.up, 0);
        DisPos = (EndPos+Player.position) / 2;
        DisPos.y = 5;
        Guide.position = EndPos;
        // JumpDiv runs 0.1 s later and reads the EndPos and DisPos stored here.
        Invoke("JumpDiv",0.1f);
    }
    public void JumpDiv()
    {
        if (JumpFlag)
        {
            // Landing path from start to apex to end over 2 s, linear, then OnComplete; JumpFlag
            // is cleared, so the next jump falls unless something sets it again.
            paths = new Vector3[] { Player.position, DisPos, EndPos };
            iTween.MoveTo(Player.gameObject, iTween.Hash("path", paths, "time", 2f, "easeType", iTween.EaseType.linear, "oncomplete", "OnComplete", "onCompleteTarget", gameObject));
            JumpFlag = false;
        }
        else
        {
            // Squared distances compare without square roots: a landing point beyond NextDiv adds
            // 3 units of world z before a 10-unit drop, otherwise the player drops straight down;
            // both paths end in GameOver.
            if ((EndPos - Player.position).sqrMagnitude > (NextDiv.position - Player.position).sqrMagnitude)
            {
                Vector3 pos = EndPos + new Vector3(0, 0,3);
                pos.y -= 10;
                paths = new Vector3[] { Player.position, DisPos,EndPos,pos };
                iTween.MoveTo(Player.gameObject, iTween.Hash("path", paths, "time", 2f, "easeType", iTween.EaseType.linear, "oncomplete", "GameOver", "onCompleteTarget", gameObject));
            }
            else
            {
                Vector3 pos = new Vector3(EndPos.x,EndPos.y-10,EndPos.z);
                paths = new Vector3[] { Player.position, DisPos, EndPos,pos };
                iTween.MoveTo(Player.gameObject, iTween.Hash("path", paths, "time", 2f, "easeType", iTween.EaseType.linear, "oncomplete", "GameOver", "onCompleteTarget", gameObject));
            }
        }
    }
    private void OnComplete()
    {
        // Faces the last position DivingMove computed, then raises the score shown in the UI.
        Player.LookAt(pos);
        Num++;
        jumpui.NumText.text = Num.ToString();
    }
    private void GameOver()
    {
        playGame = false;
        // Clearing playGame stops LateUpdate's input handling; the jump UI is shown with its
        // button text replaced.
        jumpui.Jump_UI.gameObject.SetActive(true);
        jumpui.btnText.text = "再来一次";
    }
}
