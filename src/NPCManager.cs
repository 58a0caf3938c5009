using UnityEngine;

public class NPCManager : MonoBehaviour
{
    public float minHeight;
    public float maxHeight;

    void Awake()
    {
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
