using UnityEngine;
using Mars;

public class TestPositionWithPlayer : MonoBehaviour
{
    public Transform tranPlayer;

    public float angle;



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
    }

    private void LateUpdate()
    {
        Moving();
    }

    void Moving()
    {
        if (tranPlayer == null)
        {
            return;
        }

        transform.position = tranPlayer.position + tranPlayer.rotation * Tools.RotateRound(new Vector3(0, 1.8f, 5), Vector3.zero, Vector3.up, angle);
    }
}
