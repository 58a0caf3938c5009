/*
 * Announces scene entry over the Flutter message bridge and handles replay and camera commands
 * sent through it. Awake picks the start message from recorder mode and from whether a
 * GameManagerForVideoModel sits on the same object, sets the allowed rotations, then reports the
 * active scene's name. Start creates ScenesManager from Resources if none exists. The public
 * one-string methods carry out the commands, and Update maps keys to the same actions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UnityReciverFormFlutter : MonoBehaviour
{
    private void Awake()
    {
        if (Global.isRecorderMode == true)
        {
            UnityMessageManager.Instance.SendMessageToFlutter("RecorderModeStart");
        }
        else
        {
            if (gameObject.GetComponent<GameManagerForVideoModel>())
            {
                UnityMessageManager.Instance.SendMessageToFlutter("GameStart");
            }
            else
            {
                UnityMessageManager.Instance.SendMessageToFlutter("3DGameStart");
            }
        }
        SetScreenDirection();
        Debug.Log(" ----------------------------------------  进入  " + SceneManager.GetActiveScene().name + "     :     " + Screen.orientation + "   ----------------------------------------");
        Debug.Log(" ----------------------------------------  RopeSkippingModle:  " + Global.isRopeSkippingMode + "   ----------------------------------------");
        UnityMessageManager.Instance.SendMessageToFlutter("EnterScene:" + SceneManager.GetActiveScene().name);
    }

    private void Start()
    {
        if (ScenesManager.instance == null)
        {
            Instantiate(Resources.Load("Prefabs/ScenesManager"));
        }
    }

    private void SetScreenDirection()
    {
        // Portrait rotation applies only in recorder mode with a portrait recorder direction;
        // every other case allows landscape.
        if (Global.isRecorderMode == true && Global.recorderDirection == ScreenDirection.Portrait)
        {
            Global.SetScreenAutorotateToUpAndDown();
        }
        else
        {
            Global.SetScreenAutorotateToLeftAndRight();
        }
    }

    /// <summary>
    /// 回放查看
    /// </summary>
    public void getReplayInfo(string message)
    {
        // The message argument is not read. The JSON is stored in Global and sent with
        // "RecorderInfo" in front of it, with no separator.
        Global.RecorderInfoListForJsonString = Global.GetJsonStringForRecorder();
        Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$      Global.RecorderInfoListForJsonString   " + Global.RecorderInfoListForJsonString);
        UnityMessageManager.Instance.SendMessageToFlutter("RecorderInfo" + Global.RecorderInfoListForJsonString);
    }

    /// <summary>
    /// 开始游戏运行
    /// </summary>
    public void replayStart(string message)
    {
        GameManager.instance.PlaybackGame();
    }
    /// <summary>
    /// 锁定/解锁视角
    /// </summary>
    public void LockCamera(string message)
    {
        // int.Parse throws on non-numeric text; "1" locks and any other integer unlocks. The flag
        // is stored even when no camera controller exists.
        Global.isLockCamera =(int.Parse(message)==1);
        if (CameraRootController.instance != null)
        {
            CameraRootController.instance.LockCamera(Global.isLockCamera);
        }
    }

    /// <summary>
    /// 返回初始视角
    /// </summary>
    public void GotoStartAngle(string message)
    {
        if (CameraRootController.instance != null)
        {
            StartCoroutine(CameraRootController.instance.GotoStartAngle());
        }
    }
    private void Update()
    {
        // Only the first matching key acts each frame: S starts playback, C reloads the scene for
        // recorder mode, K unlocks the camera and G locks it.
        if (Input.GetKeyDown(KeyCode.S))
        {
            replayStart("");
            return;
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            ScenesManager.instance.ReLoadSceneForRecorderMode("");
            return;
        }
        if(Input.GetKeyDown(KeyCode.K))
        {
            LockCamera("0");
            return;
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            LockCamera("1");
        }
    }
}
