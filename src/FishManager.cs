using UnityEngine;

public class FishManager : NPCManager
{
    public static FishManager instance;

    public bool switchFishes;

    public float heightCenter;

    void Awake()
    {
        instance = this;

        Settings();
    }

    void Settings()
    {
    }
    void Start()
    {
        Init();
    }

    void Init()
    {
        SetHeightCenter();
    }

    //设置高度中心位
    void SetHeightCenter()
    {
        float maxDif = maxHeight - minHeight;

        float dif = maxDif / 2;

        heightCenter = minHeight + dif;
    }
    
    //设置鱼动画开关
    public void SetFishesSwitch(bool _switchFishes)
    {
        switchFishes = _switchFishes;

        if (switchFishes)
        {
            WeatherSystem.instance.CheckAllStatus();
        }
    }

    // Update is called once per frame
    void Update()
    {


    }

}
