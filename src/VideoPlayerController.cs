using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoPlayerController : MonoBehaviour
{
    public static VideoPlayerController instance;

    //测试网址
    private string url = "";

    public VideoPlayer videoPlayer;

    private int _width;
    private int _height;

    private string lastGetCurrentTimeS = "";

    [Range(0, 10)]
    public float testRate = 1;

    private string lastRate = "";

    void Awake()
    {
        instance = this;
        Settings();
    }

    void Settings()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    //初始化
    void Init()
    {
        //准备完成时回调
        videoPlayer.prepareCompleted += PrepareCompleted;
        //开始播放时回调
        videoPlayer.started += Started;
    }

    void Started(VideoPlayer source)
    {

        GameManagerForVideoModel.instance.VideoStarted();

        FlutterBeginSendMessage();
    }

    void FlutterBeginSendMessage()
    {
        UnityMessageManager.Instance.SendMessageToFlutter(nameof(UnityMessageManager.MessageToFlutter.StartPushMessage));

        InvokeRepeating(nameof(SendCurrentTimeToFlutter), 0, 1);
    }

    //通知flutter当前视频播放时间
    public void SendCurrentTimeToFlutter()
    {
        if (videoPlayer == null || !videoPlayer.isPlaying)
        {
            return;
        }

        string _secondTime = videoPlayer.time.ToString("F2");

        if (_secondTime == lastGetCurrentTimeS)
        {
            return;
        }

        UnityMessageManager.Instance.SendMessageToFlutter($"{nameof(UnityMessageManager.MessageToFlutter.SendCurrentVideoTime)}:{_secondTime}:{videoPlayer.length.ToString("F2")}");

        lastGetCurrentTimeS = _secondTime;
    }

    //视屏加载完成后自动播放
    void PrepareCompleted(VideoPlayer source)
    {
        Debug.Log(source.length);

        videoPlayer.Play();
    }


    // Update is called once per frame
    void Update()
    {


    }

    void InputTest()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            testRate++;

            SetVideoSpeed(testRate);

            return;
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            testRate--;

            SetVideoSpeed(testRate);

            return;
        }
    }

    /// <summary>
    /// 设置视屏播放速度
    /// </summary>
    /// <param name="_rate"></param>
    public void SetVideoSpeed(float _rate)
    {
        if (videoPlayer == null)
        {
            return;
        }

        if (_rate.ToString("F1") == lastRate)
        {
            return;
        }

        lastRate = _rate.ToString("F1");

        _rate = float.Parse(lastRate);

        videoPlayer.playbackSpeed = _rate;
    }

    /// <summary>
    /// 通过flutter加载视屏网址
    /// </summary>
    /// <param name="message"></param>
    public void LoadVideo(string message)
    {
        //链接地址视屏
        videoPlayer.url = message;
        //链接视频
        videoPlayer.Prepare();
    }

    //销毁时取消事件监听
    void OnDestroy()
    {
        //准备完成时回调
        videoPlayer.prepareCompleted -= PrepareCompleted;
        //开始播放时回调
        videoPlayer.started -= Started;
    }
}
