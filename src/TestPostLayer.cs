using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class TestPostLayer : MonoBehaviour
{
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

    void Update()
    {
        CheckPPL();
    }

    void CheckPPL()
    {
        if (Camera.main == null)
        {
            return;
        }

        Camera.main.gameObject.AddComponent<PostProcessLayer>();

        enabled = false;
    }
}
