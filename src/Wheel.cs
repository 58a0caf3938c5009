using UnityEngine;
using UnityEngine.SceneManagement;

public class Wheel : MonoBehaviour
{
    GameObject fireRing;

    bool isAutoRotate;


    const float speed = 20;


    void Awake()
    {
    }

    void Start()
    {
        if (SceneManager.GetActiveScene().name == nameof(GameScenes.DressUp))
        {
            isAutoRotate = true;

        }
    }

    // Update is called once per frame
    void Update()
    {
        AutoRotate();

    }

    void AutoRotate()
    {
        if (!isAutoRotate)
        {
            return;

        }

        transform.Rotate(Vector3.right * speed, Space.Self);

    }

    //发射火焰圈
    public void FireLaunch()
    {
        if (fireRing != null)
        {
            return;

        }

        fireRing = EffectSystem.instance.CreateFireRing(transform);
    }

    //熄灭火焰圈
    public void FireQuench()
    {
        fireRing.SendMessage(nameof(EffectRecoverer.Stop), 2f, SendMessageOptions.DontRequireReceiver);

        fireRing = null;

    }


}
