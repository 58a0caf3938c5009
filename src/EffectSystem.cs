/*
 * Spawns pooled visual effects from prefabs or Resources paths through ObjectPoolMag. Public
 * launch methods choose a prefab and pass it to private GreateEffect overloads. These take an
 * object from the pool, place it under a transform or at a world position, and play every child
 * particle system. They can also ask the object, via SendMessage, to return itself later. The gold
 * methods spawn "Effects/Gold" objects and give each GoldController a list of targets, fanning
 * coins out in a circle or streaming them one by one between a world transform and the gold UI.
 */
using UnityEngine;
public class EffectSystem : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several instances exist, the last one to wake is kept.
    /// </summary>
    public static EffectSystem instance;
    /// <summary>
    /// Read by the delayed unit methods when their Invoke fires. A second launch before earlier
    /// coins fire overwrites it, so all pending coins use the newest target.
    /// </summary>
    Transform _toTargetForLaunchGold_Liner_To_Zombie;
    Transform _toTargetForLaunchGold_Liner_From_Zombie;
    private void Awake()
    {
        instance = this;
        Settings();
    }

    private void Settings()
    {
    }

    public GameObject FireBullet;
    public GameObject FireRing;
    public GameObject FireTireMark;
    public GameObject Blood = null;


    public GameObject Fire = null;



    public GameObject Flash = null;

    /// <summary>
    /// 5 units above the source; used as the spawn height of circle gold, while the first target
    /// offset uses 1.8.
    /// </summary>
    float startHeight = 0.5f * 10;
    /// <summary>
    /// Spreads _count coins evenly around the source. For example, _count 8 gives angleDis 45, so
    /// coins spawn at 0, 45, …, 315 degrees. Each coin gets a random radius below 0.5.
    /// </summary>
    public void LaunchGold_Circle(Transform _playerTarget, int _count)
    {

        float angle = 0;
        float angleCount = _count;
        float angleDis = 360 / angleCount;
        while (angle < 360)
        {
            LaunchGold_Circle_Angle(_playerTarget, angle, Random.value * 0.5f);
            angle += angleDis;
        }
    }
    public void LaunchGold_Circle_Angle(Transform _fromTarget, float _angle, float _radius)
    {
        // The spawn point is the source position plus an offset built from startHeight, the radius
        // and the angle through Mars.Tools.RotateRound. The same expression is computed again as
        // the start position passed to Init below.
        GoldController goldController = GreateEffect((_fromTarget.position + Mars.Tools.RotateRound(new Vector3(0, startHeight, _radius), Vector3.zero, Vector3.up, _angle)), Quaternion.identity, "Effects/Gold").GetComponent<GoldController>();
        // Two-stage path: first to a point near the source in 3D (speed 5, delay 0.1), then to the
        // gold UI in 2D (speed 3).
        TargetTypeInfo[] targetTypeInfos = new TargetTypeInfo[2];
        targetTypeInfos[0].targetModel = TargetModel.TargetModel_3D;
        targetTypeInfos[0].target = _fromTarget;
        targetTypeInfos[0].offset = Mars.Tools.RotateRound((new Vector3(0, 1.8f, _radius)), Vector3.zero, Vector3.up, _angle);
        targetTypeInfos[0].speed = 5;
        targetTypeInfos[0].delay = 0.1f;

        targetTypeInfos[1].targetModel = TargetModel.TargetModel_2D;
        targetTypeInfos[1].target = MiniGame_Zombie_Manager.instance.GoldUI().transform;
        targetTypeInfos[1].offset = Vector3.zero;
        targetTypeInfos[1].speed = 3;
        targetTypeInfos[1].delay = -1;

        // The last argument is a random value in 0.3–0.6 handed to GoldController.Init.
        goldController.Init(targetTypeInfos, _fromTarget.position + Mars.Tools.RotateRound(new Vector3(0, startHeight, _radius), Vector3.zero, Vector3.up, _angle), Random.Range(0.3f, 0.6f));
    }
    public void LaunchGold_Liner_To_Zombie(Transform _toTarget, int _count)
    {
        _toTargetForLaunchGold_Liner_To_Zombie = _toTarget;
        // Staggers coins 0.05 s apart; _count 4 fires at 0, 0.05, 0.1 and 0.15 s. The target is
        // read from the shared field when each one fires.
        for (int i = 0; i < _count; i++) Invoke("LaunchGold_Liner_To_ZombieUnit", i * 0.05f);
    }

    private void LaunchGold_Liner_To_ZombieUnit()
    {
        // Each coin starts at the gold UI's current world position and flies to 1 unit above the
        // stored transform.
        Vector3 _fromTarget = MiniGame_Zombie_Manager.instance.GoldUI().transform.position;

        GoldController goldController = GreateEffect((_fromTarget), Quaternion.identity, "Effects/Gold").GetComponent<GoldController>();
        TargetTypeInfo[] targetTypeInfos = new TargetTypeInfo[1];
        targetTypeInfos[0].targetModel = TargetModel.TargetModel_3D;
        targetTypeInfos[0].target = _toTargetForLaunchGold_Liner_To_Zombie;
        targetTypeInfos[0].offset = Vector3.up * 1.0f;
        targetTypeInfos[0].speed = 3;
        targetTypeInfos[0].delay = -1;

        goldController.Init(targetTypeInfos, _fromTarget, Random.Range(0.6f, 1f));
    }



    public void LaunchGold_Liner_To_GoldUI(Transform _fromTarget, int _count)
    {
        _toTargetForLaunchGold_Liner_From_Zombie = _fromTarget;
        for (int i = 0; i < _count; i++) Invoke("LaunchGold_Liner_To_GoldUIUnit", i * 0.05f);
    }

    private void LaunchGold_Liner_To_GoldUIUnit()
    {
        // The source is read when each Invoke fires, so coins follow a source that moves during
        // the stagger.
        Vector3 _fromTarget = _toTargetForLaunchGold_Liner_From_Zombie.position + Vector3.up * 1.0f;
        GoldController goldController = GreateEffect((_fromTarget), Quaternion.identity, "Effects/Gold").GetComponent<GoldController>();
        TargetTypeInfo[] targetTypeInfos = new TargetTypeInfo[1];
        targetTypeInfos[0].targetModel = TargetModel.TargetModel_2D;
        targetTypeInfos[0].target = MiniGame_Zombie_Manager.instance.GoldUI().transform;
        targetTypeInfos[0].offset = Vector3.zero;
        targetTypeInfos[0].speed = 2;
        targetTypeInfos[0].delay = -1;

        goldController.Init(targetTypeInfos, _fromTarget, Random.Range(0.6f, 1f));
    }

    public void LaunchFireBullet(Transform _target)
    {
        // Parented to the target with local rotation zeroed and returned to the pool after 2 s.
        GreateEffect(_target, this.FireBullet, 2f, true);
    }

    public GameObject CreateFireRing(Transform _target)
    {
        // No delay is passed, so the ring is never scheduled for return here; the caller keeps the
        // returned object.
        return GreateEffect(_target, this.FireRing, islocalEulerAngles: true);
    }
    public GameObject CreateFireTireMark(Transform _target)
    {
        return GreateEffect(_target, this.FireTireMark, islocalEulerAngles: true);
    }
    public void LaunchFire(Vector3 position, Quaternion rotation, Transform parent)
    {
        // Spawned at a world position, then parented; returned after 2 s.
        LaunchEffect(position, rotation, this.Fire, parent, 2);
    }
    public void LaunchBlood(Transform _target)
    {
        LaunchEffect(_target, Blood, 1f);
    }

    public void LaunchBlood(Vector3 position, Quaternion rotation)
    {
        LaunchEffect(position, rotation, this.Blood, 1f);
    }
    public void LaunchFlash(Vector3 position, Quaternion rotation, Transform parent)
    {
        LaunchEffect(position, rotation, this.Flash, parent, 3);
    }

    #region 执行发射特效函数
    private void LaunchEffect(Transform _target, string prefabPath, float RecoveDelayTime = -1)
    {

        GreateEffect(_target, prefabPath, RecoveDelayTime);
    }

    /// <summary>
    /// Puts the effect at the target's origin as its child. With islocalEulerAngles it takes the
    /// target's orientation; otherwise its world rotation is zeroed, so it ignores how the target
    /// is turned. The object is renamed to the path.
    /// </summary>
    private GameObject GreateEffect(Transform _target, string prefabPath, float RecoveDelayTime = -1, bool islocalEulerAngles = false)
    {
        string effetName = prefabPath;

        GameObject effectObject = ObjectPoolMag._instance.Get(effetName, _target.position, _target.rotation);
        effectObject.name = effetName;
        // Assigning parent keeps the world position, so localPosition is zeroed right after to
        // snap the effect to the target.
        effectObject.transform.parent = _target;
        effectObject.transform.localPosition = Vector3.zero;
        if (islocalEulerAngles == true)
        {
            effectObject.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            effectObject.transform.eulerAngles = Vector3.zero;
        }

        var particleSystems = effectObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var particleSystem in particleSystems)
        {
            particleSystem.Play();
        }
        // A delay of 0 or below, including the default -1, skips automatic return.
        // DontRequireReceiver lets objects without a RecoveDelay handler pass silently.
        if (RecoveDelayTime > 0)
        {
            effectObject.SendMessage("RecoveDelay", RecoveDelayTime, SendMessageOptions.DontRequireReceiver);
        }
        return effectObject;
    }
    private void LaunchEffect(Transform _target, GameObject prefab, float RecoveDelayTime = -1)
    {
        GreateEffect(_target, prefab, RecoveDelayTime);
    }
    /// <summary>
    /// Same steps as the path overload, but it takes a prefab reference and names the object after
    /// the prefab.
    /// </summary>
    private GameObject GreateEffect(Transform _target, GameObject prefab, float RecoveDelayTime = -1, bool islocalEulerAngles = false)
    {
        string effetName = prefab.name;
        GameObject effectObject = ObjectPoolMag._instance.Get(prefab, _target.position, _target.rotation);
        effectObject.name = effetName;
        effectObject.transform.parent = _target;
        effectObject.transform.localPosition = Vector3.zero;
        if (islocalEulerAngles == true)
        {
            effectObject.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            effectObject.transform.eulerAngles = Vector3.zero;
        }


        var particleSystems = effectObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var particleSystem in particleSystems)
        {
            particleSystem.Play();
        }
        if (RecoveDelayTime > 0)
        {
            effectObject.SendMessage("RecoveDelay", RecoveDelayTime, SendMessageOptions.DontRequireReceiver);
        }
        return effectObject;
    }


    private void LaunchEffect(Vector3 position, Quaternion rotation, string prefabPath, float RecoveDelayTime = -1)
    {
        GreateEffect(position, rotation, prefabPath, RecoveDelayTime);
    }
    /// <summary>
    /// World-position variant: the object is not parented and keeps the given rotation.
    /// </summary>
    private GameObject GreateEffect(Vector3 position, Quaternion rotation, string prefabPath, float RecoveDelayTime = -1)
    {
        GameObject effectObject = ObjectPoolMag._instance.Get(prefabPath, position, rotation);
        effectObject.name = prefabPath;

        var particleSystems = effectObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var particleSystem in particleSystems)
        {
            particleSystem.Play();
        }
        if (RecoveDelayTime > 0)
        {
            effectObject.SendMessage("RecoveDelay", RecoveDelayTime, SendMessageOptions.DontRequireReceiver);
        }
        return effectObject;
    }
    private void LaunchEffect(Vector3 position, Quaternion rotation, GameObject prefab, float RecoveDelayTime = -1)
    {
        GreateEffect(position, rotation, prefab, RecoveDelayTime);
    }
    private void LaunchEffect(Vector3 position, Quaternion rotation, GameObject prefab, Transform parent, float RecoveDelayTime = -1)
    {
        GreateEffect(position, rotation, prefab, parent, RecoveDelayTime);
    }
    private GameObject GreateEffect(Vector3 position, Quaternion rotation, GameObject prefab, float RecoveDelayTime = -1)
    {
        GameObject effectObject = ObjectPoolMag._instance.Get(prefab, position, rotation);
        effectObject.name = prefab.name;
        var particleSystems = effectObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var particleSystem in particleSystems)
        {
            particleSystem.Play();
        }
        if (RecoveDelayTime > 0)
        {
            effectObject.SendMessage("RecoveDelay", RecoveDelayTime, SendMessageOptions.DontRequireReceiver);
        }
        return effectObject;
    }
    /// <summary>
    /// Assigning Transform.parent keeps world position and rotation, so the effect stays where it
    /// was spawned but moves with the parent afterwards.
    /// </summary>
    private GameObject GreateEffect(Vector3 position, Quaternion rotation, GameObject prefab, Transform parent, float RecoveDelayTime = -1)
    {
        var effectObject = GreateEffect(position, rotation, prefab, RecoveDelayTime);
        effectObject.transform.parent = parent;
        return effectObject;
    }


    #endregion


    void Start()
    {
        Init();
    }

    private void Init()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
