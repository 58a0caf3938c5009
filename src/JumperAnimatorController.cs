using UnityEngine;

public class JumperAnimatorController : MonoBehaviour
{
    Jumper jumper;

    void Awake()
    {
        Settings();
    }

    void Settings()
    {
        jumper = GetComponentInParent<Jumper>();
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

    //动画结束事件
    void RopeSkippingEnd()
    {
        jumper.RopeSkippingEnd();
    }
}
