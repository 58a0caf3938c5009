using UnityEngine;

public class AirshipManager : NPCManager
{
    public static AirshipManager instance;

    public bool switchAirships;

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
      

    }

    // Update is called once per frame
    void Update()
    {
    }

}
