using UnityEngine;

public class RecorderPoint : MonoBehaviour
{
    [HideInInspector]
    public float startDistance;

    [HideInInspector]
    public float endDistance;

    float distance;

    [HideInInspector]
    public int startOvertakeCount;
    [HideInInspector]
    public int endOvertakeCount;

    //记录当前路径是否存在小鱼
    [HideInInspector]
    public bool hasFish;
    //记录当前路径是否存在飞艇
    [HideInInspector]
    public bool hasAirship;

    //当前地形是否为夜晚
    [HideInInspector]
    public bool isNight;

    //记录需要更新的角色
    [HideInInspector]
    public CharactersInfo[] updateCharactersInfos;

    int overtakeCount;


    public RecorderInfo recorderInfo;

    void Awake()
    {
        Settings();
    }

    void Settings()
    {
        updateCharactersInfos = new CharactersInfo[6];

    }
    void Start()
    {
        Init();
    }

    void Init()
    {
    }

    void Update()
    {
    }


    float score;

    float CalculateScore()
    {
        overtakeCount = endOvertakeCount - startOvertakeCount;
        distance = endDistance - startDistance;

        return overtakeCount + distance / 50;

    }

    /// <summary>
    /// 结束
    /// </summary>
    public void Finish()
    {
        //计算评分
        score = CalculateScore();

        if (score > recorderInfo.score)
        {
            recorderInfo.score = score;

            recorderInfo.isNight = isNight;
            recorderInfo.hasFish = hasFish;
            recorderInfo.hasAirship = hasAirship;
            recorderInfo.updateCharactersInfos = (CharactersInfo[])updateCharactersInfos.Clone();

            //得高分记录录像
            if (CameraRecorderManager.instance != null)
            {
                if (recorderInfo.id < 0)
                {
                    recorderInfo.id = Global.RecorderInfoList.Count;

                    Global.RecorderInfoList.Add(recorderInfo);
                }
                else
                {
                    Global.RecorderInfoList[recorderInfo.id] = recorderInfo;
                }
            }

        }

        CameraRecorderManager.instance.curRecorderPoint = null;

        if (recorderInfo.isStart)
        {
            gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (GameManager.instance == null)
        {
            return;
        }

        if (GameManager.instance.player_exerciseType == ExerciseType.None || GameManager.instance.player_exerciseType==ExerciseType.Running)
        {
            if (CameraRecorderManager.instance == null)
            {
                return;
            }

            if (CameraRecorderManager.instance.curRecorderPoint != null)
            {
                return;
            }

            Debug.Log(name);

            CameraRecorderManager.instance.curRecorderPoint = this;

            CameraRecorderManager.instance.curRecordIndex = 0;
        }

    }
}
