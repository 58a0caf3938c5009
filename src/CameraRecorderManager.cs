using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraRecorderManager : MonoBehaviour
{
    public static CameraRecorderManager instance;

    public RecorderPoint curRecorderPoint;

    public int curRecordIndex;

    RecorderPoint[] recorderPoints;

    void Awake()
    {
        if (Global.isRecorderMode)
        {
            enabled = false;

        }

        instance = this;

        Settings();
    }

    void Settings()
    {
        SettingsRecorderPoints();
    }

    void SettingsRecorderPoints()
    {
        recorderPoints = transform.GetComponentsInChildren<RecorderPoint>();

        for (int i = 0; i < recorderPoints.Length; i++)
        {
            recorderPoints[i].recorderInfo.id = -1;

            recorderPoints[i].recorderInfo.x = recorderPoints[i].transform.position.x;
            recorderPoints[i].recorderInfo.y = recorderPoints[i].transform.position.y;
            recorderPoints[i].recorderInfo.z = recorderPoints[i].transform.position.z;
        }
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
}
