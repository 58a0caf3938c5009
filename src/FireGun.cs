/*
 * Fire asks the shared EffectSystem instance to launch a fire bullet from this object's current
 * transform. The other methods are empty.
 */
using UnityEngine;

public class FireGun : MonoBehaviour
{
    private void Awake()
    {
        Settings();
    }

    private void Settings()
    {

    }

    private void Start()
    {
        Init();
    }
    private void Init()
    {

    }

    private void Update()
    {

    }

    public void Fire()
    {
        EffectSystem.instance.LaunchFireBullet(transform);
    }
}
