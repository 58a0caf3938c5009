/*
 * Runs a timed zombie mini-game. A start message or call picks one of six pooled zombie prefabs at
 * random and splits the duration into 10-second attack rounds. While the rider's power stays near
 * the target, the player's wheel fire stays lit. Each round CheckPow compares that power with the
 * target: a hit hurts or kills the zombie and sends gold to the gold UI, while a miss makes it
 * attack, shows blood, sends gold to the zombie and messages Flutter. Animation-finish events come
 * back through EventCharacterActionFinish, which schedules the next CheckPow or ends the game and
 * returns the zombie to the pool.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

public class MiniGame_Zombie_Manager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so whichever manager wakes last is the one other code reaches through this
    /// field.
    /// </summary>
    public static MiniGame_Zombie_Manager instance;
    /// <summary>
    /// Gold amount passed to both gold-flight effects, and the lower bound of the test gold circle
    /// in Update.
    /// </summary>
    public const int deltaPow = 20;
    /// <summary>
    /// Length of one attack round in seconds; the game duration divided by this gives the round
    /// count.
    /// </summary>
    public const float onceAttackTime = 10;
    private GameObject goldUI;
    [HideInInspector]
    public Dictionary<string, GameObject> zombies_Dictionary;
    private Dictionary<string, GameObject> zombie_1_Dictionary;
    private Dictionary<string, GameObject> zombie_2_Dictionary;
    private Dictionary<string, GameObject> zombie_3_Dictionary;
    private Dictionary<string, GameObject> zombie_4_Dictionary;
    private Dictionary<string, GameObject> zombie_5_Dictionary;
    private Dictionary<string, GameObject> zombie_6_Dictionary;
    /// <summary>
    /// State of the current game, rewritten by StartMiniGame_Zombie and advanced by CheckPow; every
    /// round decision reads it.
    /// </summary>
    private MiniGame_ZombieInfo miniGame_ZombieInfo;
    /// <summary>
    /// Component of the most recently created zombie; all round, animation and effect calls act on
    /// this one.
    /// </summary>
    private MiniGame_Zombie miniGame_Zombie;
    private Rider playerRider;
    private GameObject playerHead;
    private GameObject gold;
    private GameObject overtakePoint;

    void Awake()
    {
        instance = this;
        Settings();
    }

    private void Settings()
    {

    }

    /// <summary>
    /// Finds GoldUI by name on first use and caches it; it searches again only while the cache is
    /// still null.
    /// </summary>
    public GameObject GoldUI()
    {
        if (goldUI != null)
        {
            return goldUI;
        }
        goldUI = GameObject.Find("GoldUI");
        return goldUI;
    }

    private void Start()
    {
        Init();
    }

    private void TestStartMiniGame_Zombie()
    {
        // 21 seconds gives two rounds at a target power of 100.
        StartMiniGame_Zombie(21, 100);
    }

    /// <summary>
    /// Must run before any game starts, since CreateZombie and RemoveZombie use these dictionaries.
    /// </summary>
    private void Init()
    {
        zombies_Dictionary = new Dictionary<string, GameObject>();
        zombie_1_Dictionary = new Dictionary<string, GameObject>();
        zombie_2_Dictionary = new Dictionary<string, GameObject>();
        zombie_3_Dictionary = new Dictionary<string, GameObject>();
        zombie_4_Dictionary = new Dictionary<string, GameObject>();
        zombie_5_Dictionary = new Dictionary<string, GameObject>();
        zombie_6_Dictionary = new Dictionary<string, GameObject>();
    }

    public void MiniGame_ZombieInfo(string message)
    {
        // Expects "duration_targetPow", for example "21_100"; the duration is parsed with the
        // invariant culture so "21.5" reads the same under any locale, and a message without a
        // second part throws an IndexOutOfRangeException.
        string[] strs = Regex.Split(message, "_", Global.regexOptions);
        StartMiniGame_Zombie(float.Parse(strs[0], CultureInfo.InvariantCulture), int.Parse(strs[1]));
    }

    public void StartMiniGame_Zombie(float _timeOfDuration, int _targetPow)
    {
        // Integer Random.Range excludes the maximum, so the id is 1 to 6, matching the six prefab
        // pools and switch cases.
        miniGame_ZombieInfo.id = UnityEngine.Random.Range(1, 7);
        miniGame_ZombieInfo.targetPow = _targetPow;
        miniGame_ZombieInfo.timeOfDuration = _timeOfDuration;
        miniGame_ZombieInfo.curAttackIndex = 0;
        miniGame_ZombieInfo.hasAttackedCount = 0;
        // Truncates: 21 s gives 2 rounds, 35 s gives 3, and anything under 10 s gives 0.
        miniGame_ZombieInfo.attackCount = (int)(miniGame_ZombieInfo.timeOfDuration / onceAttackTime);
        miniGame_ZombieInfo.curTime = Time.time;
        // The first round resolves 10 s after the start; CheckPow pushes this deadline 10 s
        // further each round.
        miniGame_ZombieInfo.nextAttackTime = miniGame_ZombieInfo.curTime + onceAttackTime;
        miniGame_ZombieInfo.finishTime = miniGame_ZombieInfo.curTime + miniGame_ZombieInfo.timeOfDuration;
        CreateZombie(miniGame_ZombieInfo);
    }

    private void CreateZombie(MiniGame_ZombieInfo _miniGame_ZombieInfo)
    {
        // The key depends only on the id, so a zombie of the same id that is still registered
        // goes back to the pool first; otherwise Dictionary.Add would throw.
        string key = "Zombie-" + _miniGame_ZombieInfo.id;
        if (zombies_Dictionary.ContainsKey(key))
        {
            RemoveZombie(_miniGame_ZombieInfo.id, key);
        }
        // The pool path ends in the id, so id 3 loads MiniGame/MiniGame_Zombie3; RemoveZombie
        // returns it under the same path.
        GameObject zombie = ObjectPoolMag._instance.Get("MiniGame/MiniGame_Zombie" + _miniGame_ZombieInfo.id, Vector3.zero, Quaternion.identity);
        zombie.transform.parent = GameManager.instance.CharacterContainer;
        zombie.name = key;
        switch (_miniGame_ZombieInfo.id)
        {
            case 1:
                zombie_1_Dictionary.Add(key, zombie);
                break;
            case 2:
                zombie_2_Dictionary.Add(key, zombie);
                break;
            case 3:
                zombie_3_Dictionary.Add(key, zombie);
                break;
            case 4:
                zombie_4_Dictionary.Add(key, zombie);
                break;
            case 5:
                zombie_5_Dictionary.Add(key, zombie);
                break;
            case 6:
                zombie_6_Dictionary.Add(key, zombie);
                break;
            default:
                break;
        }
        zombies_Dictionary.Add(key, zombie);

        miniGame_Zombie = zombie.GetComponent<MiniGame_Zombie>();
        miniGame_Zombie.id = _miniGame_ZombieInfo.id;
        miniGame_Zombie.SetStartPosition();

        // Polls the rider's power five times a second to light or quench the wheel fire until
        // RemoveZombie cancels it.
        InvokeRepeating("CheckRiderFire", 0.2f, 0.2f);
    }

    private void CheckRiderFire()
    {
        if (miniGame_Zombie == null)
        {
            return;
        }
        // Both bounds are exclusive: with target 100, power above 80 and below 120 lights the
        // fire, while exactly 80 or 120 quenches it. CheckPow uses the same window to decide hits.
        if (miniGame_Zombie.GetPlayerRiderPow() > miniGame_ZombieInfo.targetPow * 0.8f && miniGame_Zombie.GetPlayerRiderPow() < miniGame_ZombieInfo.targetPow * 1.2)
        {
            PlayerRider().WheelFireLaunch();
        }
        else
        {
            PlayerRider().WheelFireQuench();
        }
    }

    /// <summary>
    /// Returns the object to the pool under its prefab path before dropping it from its per-id
    /// dictionary; an id outside 1 to 6 only clears the global entry.
    /// </summary>
    private void RemoveZombie(int _id, string _key)
    {
        switch (_id)
        {
            case 1:
                if (zombie_1_Dictionary.ContainsKey(_key) && zombie_1_Dictionary[_key] != null)
                {
                    ObjectPoolMag._instance.Return(zombie_1_Dictionary[_key], "MiniGame/MiniGame_Zombie" + _id);
                    zombie_1_Dictionary.Remove(_key);
                }
                break;
            case 2:
                if (zombie_2_Dictionary.ContainsKey(_key) && zombie_2_Dictionary[_key] != null)
                {
                    ObjectPoolMag._instance.Return(zombie_2_Dictionary[_key], "MiniGame/MiniGame_Zombie" + _id);
                    zombie_2_Dictionary.Remove(_key);
                }
                break;
            case 3:
                if (zombie_3_Dictionary.ContainsKey(_key) && zombie_3_Dictionary[_key] != null)
                {
                    ObjectPoolMag._instance.Return(zombie_3_Dictionary[_key], "MiniGame/MiniGame_Zombie" + _id);
                    zombie_3_Dictionary.Remove(_key);
                }
                break;
            case 4:
                if (zombie_4_Dictionary.ContainsKey(_key) && zombie_4_Dictionary[_key] != null)
                {
                    ObjectPoolMag._instance.Return(zombie_4_Dictionary[_key], "MiniGame/MiniGame_Zombie" + _id);
                    zombie_4_Dictionary.Remove(_key);
                }
                break;
            case 5:
                if (zombie_5_Dictionary.ContainsKey(_key) && zombie_5_Dictionary[_key] != null)
                {
                    ObjectPoolMag._instance.Return(zombie_5_Dictionary[_key], "MiniGame/MiniGame_Zombie" + _id);
                    zombie_5_Dictionary.Remove(_key);
                }
                break;
            case 6:
                if (zombie_6_Dictionary.ContainsKey(_key) && zombie_6_Dictionary[_key] != null)
                {
                    ObjectPoolMag._instance.Return(zombie_6_Dictionary[_key], "MiniGame/MiniGame_Zombie" + _id);
                    zombie_6_Dictionary.Remove(_key);
                }
                break;
        }
        if (zombies_Dictionary.ContainsKey(_key) && zombies_Dictionary[_key] != null)
        {
            zombies_Dictionary.Remove(_key);
        }
        // Cancels every pending CheckRiderFire call on this component, so the wheel-fire polling
        // stops along with the zombie.
        CancelInvoke("CheckRiderFire");
    }

    /// <summary>
    /// Called when a zombie animation finishes, with that zombie's key. After each round's reaction
    /// the game either ends, once curAttackIndex has reached attackCount, or the zombie runs until
    /// nextAttackTime, when CheckPow resolves the next round.
    /// </summary>
    public void EventCharacterActionFinish(CharacterAction _characterAction, string _key)
    {
        switch (_characterAction)
        {
            case CharacterAction.Attack1://攻击完成
            case CharacterAction.Attack2:
            case CharacterAction.Hurt:
                // With two rounds, this holds after the second CheckPow's hurt or attack
                // animation; the scream it starts comes back here as Scream and removes the
                // zombie.
                if (miniGame_ZombieInfo.curAttackIndex == miniGame_ZombieInfo.attackCount)
                {
                    RiderCameraController.instance.ResetCameraRootToMiniGame_Zombie_CameraRoot();
                    RiderCameraController.instance.LookAtSelf();

                    miniGame_Zombie.isGameOver = true;
                    miniGame_Zombie.SetAnimation(CharacterAction.Scream);
                }
                else
                {
                    // Time left until the deadline CheckPow already advanced, so rounds stay on
                    // the 10-second grid however long the animation took.
                    miniGame_Zombie.runTimeToNextAttackTime = miniGame_ZombieInfo.nextAttackTime - Time.time;
                    miniGame_Zombie.StartRunning();
                    Invoke("CheckPow", miniGame_Zombie.runTimeToNextAttackTime);
                }
                break;
            case CharacterAction.Scream://游戏结束
                // A scream finishing before the last round lets the game continue exactly as after
                // an attack.
                if (miniGame_ZombieInfo.curAttackIndex == miniGame_ZombieInfo.attackCount)
                {
                    RemoveZombie(miniGame_ZombieInfo.id, _key);
                }
                else
                {
                    miniGame_Zombie.runTimeToNextAttackTime = miniGame_ZombieInfo.nextAttackTime - Time.time;
                    miniGame_Zombie.StartRunning();
                    Invoke("CheckPow", miniGame_Zombie.runTimeToNextAttackTime);
                }
                break;
            // Death plays only when every round was a hit, and its finish removes the zombie
            // without a scream.
            case CharacterAction.Death://死亡完成
                RiderCameraController.instance.ResetCameraRootToMiniGame_Zombie_CameraRoot();
                RiderCameraController.instance.LookAtSelf();

                RemoveZombie(miniGame_Zombie.id, _key);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Resolves one round, advancing the index and deadline first so the animation-finish event
    /// that follows sees the new counts and waits for the next deadline.
    /// </summary>
    private void CheckPow()
    {
        miniGame_ZombieInfo.curAttackIndex++;
        miniGame_ZombieInfo.nextAttackTime += onceAttackTime;
        //攻击成功与否判定
        if (miniGame_Zombie.GetPlayerRiderPow() > miniGame_ZombieInfo.targetPow * 0.8f && miniGame_Zombie.GetPlayerRiderPow() < miniGame_ZombieInfo.targetPow * 1.2)
        {
            //发射气弹!播放受伤动画！
            miniGame_ZombieInfo.hasAttackedCount++;
            Debug.Log(miniGame_ZombieInfo.hasAttackedCount + " / " + miniGame_ZombieInfo.attackCount);
            // With 2 rounds, two hits give Hurt then Death; a single miss means Death never plays
            // and the game ends with the scream instead.
            if (miniGame_ZombieInfo.hasAttackedCount == miniGame_ZombieInfo.attackCount)
            {
                miniGame_Zombie.SetAnimation(CharacterAction.Death);
            }
            else
            {
                miniGame_Zombie.SetAnimation(CharacterAction.Hurt);
            }
            // On a hit the zombie fires, gold flies to the gold UI 0.5 s later, and the player
            // rider fires its bullet.
            ZombieLaunchFire();
            PlayerRider().LaunchFireBullet();
        }
        else
        {
            //受到攻击！
            miniGame_Zombie.StartAttack();
            // Random.value lies within 0 to 1 inclusive, so either attack plays about half the
            // time.
            if (UnityEngine.Random.value > 0.5f)
            {
                miniGame_Zombie.SetAnimation(CharacterAction.Attack1);
            }
            else
            {
                miniGame_Zombie.SetAnimation(CharacterAction.Attack2);
            }

            //受到攻击特效
            Invoke("PlayerLaunchBlood", 0.5f);
        }
    }

    /// <summary>
    /// The Unity truth test treats a destroyed cached rider as missing and looks it up again; the
    /// cast yields null if the player is not a Rider.
    /// </summary>
    public Rider PlayerRider()
    {
        if (playerRider)
        {
            return playerRider;
        }
        playerRider = GameManager.instance.GetPlayer() as Rider;

        return playerRider;
    }

    private GameObject PlayerHead()
    {
        if (playerHead)
        {
            return playerHead;
        }

        // Takes the first OvertakePoint whose parent chain holds the player rider; when none is
        // found it caches nothing and returns null, so the next call searches again.
        GameObject[] overtakePoints = GameObject.FindGameObjectsWithTag("OvertakePoint");
        foreach (GameObject item in overtakePoints)
        {
            Rider rider = item.GetComponentInParent<Rider>();
            if (rider && rider.isPlayer)
            {
                playerHead = item;
                return playerHead;
            }
        }
        return null;
    }

    private void ZombieLaunchFire()
    {
        miniGame_Zombie.LaunchFire();
        Invoke("LaunchGold_Liner_To_GoldUI", 0.5f);
    }

    private void LaunchGold_Liner_To_GoldUI()
    {
        EffectSystem.instance.LaunchGold_Liner_To_GoldUI(miniGame_Zombie.Root(), deltaPow);
    }

    private void PlayerLaunchBlood()
    {
        EffectSystem.instance.LaunchBlood(PlayerHead().transform);
        Invoke("LaunchGold_Liner_To_Zombie", 0.5f);
    }

    private void LaunchGold_Liner_To_Zombie()
    {
        // Tells the Flutter host that the player took a zombie hit.
        UnityMessageManager.Instance.SendMessageToFlutter("PlayerHurtByZombie");

        EffectSystem.instance.LaunchBlood(PlayerHead().transform);
        EffectSystem.instance.LaunchGold_Liner_To_Zombie(miniGame_Zombie.Root(), deltaPow);
    }

    /// <summary>
    /// Same remaining-time calculation that EventCharacterActionFinish does inline.
    /// </summary>
    private void UpdateRunTimeToNextAttackTime()
    {
        miniGame_Zombie.runTimeToNextAttackTime = miniGame_ZombieInfo.nextAttackTime - Time.time;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            // Integer Random.Range excludes 30, so this passes an amount from 20 to 29.
            EffectSystem.instance.LaunchGold_Circle(GameManager.instance.GetPlayer().modelTransform, UnityEngine.Random.Range(deltaPow, 30));
        }
        else if (Input.GetKeyDown(KeyCode.Z))
        {
            // Starts the fixed 21-second, target-100 game from the keyboard.
            TestStartMiniGame_Zombie();
        }
    }

    private GameObject Gold()
    {
        if (gold != null)
        {
            return gold;
        }
        gold = GameObject.Find("Gold");
        return gold;
    }

    private GameObject OvertakePoint()
    {
        if (overtakePoint != null)
        {
            return overtakePoint;
        }
        // Takes whichever tagged object Unity finds first, which need not belong to the player;
        // PlayerHead filters for that.
        overtakePoint = GameObject.FindGameObjectWithTag("OvertakePoint");
        return overtakePoint;
    }
}
