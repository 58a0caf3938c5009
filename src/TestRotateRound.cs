using UnityEngine;
using Mars;

public class TestRotateRound : MonoBehaviour
{
    public Transform root;

    public float _angle;
    public float _radius;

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
        if (root == null)
        {

            return;

        }

        transform.position = root.position + root.rotation * Tools.RotateRound(Vector3.forward * _radius, Vector3.zero, Vector3.up, _angle);
    }
}
