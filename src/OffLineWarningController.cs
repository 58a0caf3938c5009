using UnityEngine;

public class OffLineWarningController : ImageFlashController
{
    public static OffLineWarningController instance;
    //在Awake()中初始化
    protected override void Awake()
    {
        base.Awake();
        // Set after base.Awake. The most recently awakened instance wins.
        instance = this;
        this.Settings();
    }

    private void Settings()
    {
    }


    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        Init();
    }


    private void Init()
    {
    }
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

}
