/*
 * Builds one player's straight line of jump points from startpos toward End_Div and instantiates a
 * platform prefab at each point. The main instance draws 50 random gaps in Awake and builds its
 * route. The other instance waits for the main one, reached through Other_Platform, to fill those
 * gaps and then reuses them, so both lines share spacing. PlayerCreatRoute can rebuild the route
 * from two player names, and CreatDiv walks whatever Route_Game holds.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Mars;

public class Diving_Platform : MonoBehaviour
{

    public int minDisValue = 0;//类初始距离
    public int maxDisValue;//类轨迹总距离
    /// <summary>
    /// Computed once in Awake from the inspector values and used only by PlayerCreatRoute.
    /// </summary>
    int deltaDisValue;
    public Transform End_Div;
    List<Transform> Route_Game = new List<Transform>();
    List<float> DistanceList = new List<float>();
    [HideInInspector]
    public List<DivPlatform> DivObjList = new List<DivPlatform>();  //跳台控制脚本


    public bool IsMain;
    bool IsCreatComplete;
    public Transform Point;
    public Transform startpos;
    public Transform EndPoint;
    public Diving_Platform Other_Platform;

    float currRan;
    System.Random ran = new System.Random();

    void Awake()
    {
        deltaDisValue = maxDisValue - minDisValue;
        if (IsMain)
        {
            // CreateRoute indexes DistanceList by point number, and the non-main instance reads
            // this same list.
            for (int i = 0; i < 50; i++)
            {
                float randistance = RandomDiving();
                DistanceList.Add(randistance);
            }
            CreateRoute();
            return;
        }
        GamePlay();
    }

    /// <summary>
    /// 只有非主体 (玩家是非主体) 进入这个方法
    /// </summary>
    void GamePlay()
    {
        // Polls once a second through Invoke, since the main instance's Awake may not have run
        // yet.
        if (Other_Platform.DistanceList.Count == 0)
        {
            Invoke("GamePlay", 1f);
            return;
        }
        CreateRoute();
    }

    //主体与非主根据主体的降低规则进行自动生辰
    public void  CreateRoute()
    {
        List<Transform> PointList = new List<Transform>();
        List<Transform> RouteList = new List<Transform>();
        float dis = 100;

        GameObject child;
        int count = 0;

        // The starting dis of 100 forces the first pass, and points are added until one lies
        // within twice maxDisValue of End_Div. Example: End_Div is 30 units straight ahead, every
        // gap is 4 and maxDisValue is 5; the distances are 30, 26, 22, 18, 14, 10, and the loop
        // stops at 10.
        while (dis > maxDisValue * 2)
        {
                child = new GameObject("Point" + count);
                child.transform.parent = Point;
                if (count == 0)
                {
                    child.transform.position = new Vector3(startpos.position.x, startpos.position.y, startpos.position.z);
                    child.transform.LookAt(EndPoint);
                }
                else
                {

                    if (IsMain)
                    {
                        // Steps forward by DistanceList[count] along the previous point's
                        // rotation, via Mars.Tools.RotateRound with angle 0, so index 0 of the
                        // list is never read.
                        child.transform.position = PointList[count - 1].transform.position + PointList[count - 1].transform.rotation * Mars.Tools.RotateRound(Vector3.forward * DistanceList[count],
                                                                         Vector3.zero, Vector3.up, 0);
                          
                    }
                    else
                    {
                        child.transform.position = PointList[count - 1].transform.position + PointList[count - 1].transform.rotation * Mars.Tools.RotateRound(Vector3.forward * Other_Platform.DistanceList[count],
                                                                                                         Vector3.zero, Vector3.up, 0);
                    }
                }
                PointList.Add(child.transform);
                // Every point copies the first point's rotation, which faces EndPoint, so all
                // steps share one direction.
                child.transform.rotation = PointList[0].transform.rotation;

                dis = Vector3.Distance(End_Div.position, child.transform.position);
                count++;

        }
        child = new GameObject("Point" + count);
        child.transform.parent = Point;
        // The last point goes half the remaining distance further; in the example above, 5 units
        // past the point at 10.
        child.transform.position = PointList[count - 1].transform.position + PointList[count - 1].transform.rotation * Mars.Tools.RotateRound(Vector3.forward * dis / 2,
                                                                                                                                              Vector3.zero, Vector3.up, 0);

        child.transform.rotation = PointList[0].transform.rotation;

        PointList.Add(child.transform);


     

        // Takes every child of Point, so any children already under it join the route too.
        for (int i = 0; i < Point.childCount; i++)
        {
            RouteList.Add(Point.GetChild(i));
        }
        Route_Game = RouteList;
    }

    public void PlayerCreatRoute()      //跳台脚本
    {
        Debug.Log("真人匹配逻辑处理");

        // Destroy is deferred to the end of the frame, so these children stay under Point for the
        // rest of this method; the route is therefore taken from PointList rather than from
        // Point's children.
        for (int i = 0; i < Point.childCount; i++)
        {
            Destroy(Point.GetChild(i).gameObject);
        }

        List<Transform> PointList = new List<Transform>();
        float dis = 100;
        GameObject child;
        int count = 0;
        while (dis > maxDisValue * 2)
        {
            child = new GameObject("Point" + count);
            child.transform.parent = Point;
            if (count == 0)
            {
                child.transform.position = new Vector3(startpos.position.x, -0.6f, startpos.position.z);
                child.transform.LookAt(EndPoint);
            }
            else
            {
                // The gap uses the average of Global.GetPercentFromName over each player's name
                // joined with the point index. For example, minDisValue 2, maxDisValue 6 and an
                // average of 0.5 give 2 + 4 × 0.5 = 4.
                float per1 = Global.GetPercentFromName(GameManagerJump.instance.selfinfo.name + count);
                float per2 = Global.GetPercentFromName(GameManagerJump.instance.otherinfo.name + count);
                float per = (per1 + per2) / 2;
                float gap = minDisValue + deltaDisValue * per;      //根据 两个玩家的百分比做平均值  得出平均值


                child.transform.position = PointList[count - 1].transform.position + PointList[count - 1].transform.rotation * Mars.Tools.RotateRound(Vector3.forward * gap,
                                                                                                                                                      Vector3.zero, Vector3.up, 0);

                Debug.Log("===================  跳台玩家数据  ====================" + GameManagerJump.instance.selfinfo.name + "###数量" + count + "###" + GameManagerJump.instance.otherinfo.name + "###数量" + count);
                Debug.Log("===================  跳台数据  ====================" + this.name + "###" + per1 + "###" + per2 + "###" + per + "###" + gap + "###跳台下一个距离点" + child.transform.position);
               
            }
            PointList.Add(child.transform);
            child.transform.rotation = PointList[0].transform.rotation;

            dis = Vector3.Distance(End_Div.position, child.transform.position);
            count++;

        }
        child = new GameObject("Point" + count);
        child.transform.parent = Point;
        child.transform.position = PointList[count - 1].transform.position + PointList[count - 1].transform.rotation * Mars.Tools.RotateRound(Vector3.forward * dis / 2,
                                                                                                                                               Vector3.zero, Vector3.up, 0);


        child.transform.rotation = PointList[0].transform.rotation;


        PointList.Add(child.transform);
        Route_Game = PointList;


    }

    public void CreatDiv()
    {
        GameObject platform = null;

        for (int i = 0; i < Route_Game.Count; i++)
        {
            if (i == 0)
            {
                if (IsMain)
                {
                    platform = Instantiate(Resources.Load<GameObject>("Jump/Prefab/SelfStartPre"), Route_Game[i], false);
                }
                else
                {
                    platform = Instantiate(Resources.Load<GameObject>("Jump/Prefab/otherStartPre"), Route_Game[i], false);
                }

                // The DivPlatform ID equals the route index; the start platform stays at route
                // height with its collider as the prefab has it.
                platform.AddComponent<DivPlatform>().Init(i);
                platform.transform.position = new Vector3(platform.transform.position.x, platform.transform.position.y, platform.transform.position.z);
                platform.transform.localEulerAngles = new Vector3(0, 178f, 0);
            }
            else
            {
                if (IsMain)
                {
                    platform = Instantiate(Resources.Load<GameObject>("Jump/Prefab/selfDiv"), Route_Game[i], false);
                }
                else
                {
                    platform = Instantiate(Resources.Load<GameObject>("Jump/Prefab/otherDiv"), Route_Game[i], false);
                }

                platform.AddComponent<DivPlatform>().Init(i);
                // Later platforms start 10 units low with the collider on child 1 off;
                // DivPlatform.SwitchingPlatform raises them and turns it back on.
                platform.transform.position = new Vector3(platform.transform.position.x, platform.transform.position.y - 10f, platform.transform.position.z);
                platform.transform.GetChild(1).GetComponent<BoxCollider>().enabled = false;
                platform.transform.localEulerAngles = new Vector3(0, 178f, 0);
            }


            DivObjList.Add(platform.GetComponent<DivPlatform>());
        }


        if (IsMain)
        {
            Jump_Panel.instance.Init(DivObjList.Count);
        }
    }



    float RandomDiving()
    {
        // Next returns an integer from minDisValue up to but not including maxDisValue, so 2 and 5
        // give gaps of 2, 3 or 4.
        float randomDistance = ran.Next(minDisValue, maxDisValue);

        // A previous value of 0 counts as no previous draw, so the draw after a 0 is never
        // compared.
        if (currRan == 0)
        {
            currRan = randomDistance;
        }
        else
        {
            // A draw equal to the previous nonzero gap is discarded and drawn again recursively,
            // so such consecutive gaps differ.
            if (currRan == randomDistance)
            {
                //这时候会再次调用随机生成方法，在返回一个值
                currRan = RandomDiving();
            }
            else
            {
                currRan = randomDistance;
            }
        }
        return currRan;
    }

}
