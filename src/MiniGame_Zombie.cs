/*
 * Drives a zombie that chases the player rider along a shared spline in a minigame, and reports
 * finished animations back to the zombie manager. Awake caches the animator and spline mover and
 * prepares the tween. Each enable clears game-over, points the camera, scales the model in,
 * triggers a scream and starts a 0.1 s animation poll. After StartRunning, LateUpdate shrinks the
 * gap to the rider until the next attack. During attack states the zombie drops back from one unit
 * to two units behind the rider. Death stops movement and polling and reports completion after
 * three seconds.
 */
using UnityEngine;
using UnityEngine.Serialization;
using SWS;
using System;

public class MiniGame_Zombie: MonoBehaviour
{
    //Zombie Settings
    private Animator animator;
    private splineMove move;
    private CharacterAction characterAction;
    /// <summary>
    /// Set by CheckPathContainer; while false, Moving does nothing and the tween is never touched
    /// in Awake.
    /// </summary>
    private bool isHadPath;
    public  bool isGameOver;
    public int id;
    private Transform root;
    private Rider playerRider;
    /// <summary>
    /// Position along the rider's route in the same units as the rider's progress; it is wrapped by
    /// the tween duration only when written to the tween.
    /// </summary>
    public float progress;
    public bool  isPursuing;

    /// <summary>
    /// Gap to the rider captured at StartRunning; Moving scales it down as the pursuit time runs
    /// out.
    /// </summary>
    public float deltaProgress;

    //Attack Settings
    [HideInInspector]
    public float runTimeToNextAttackTime;
    private const float zombieSize          = 1f;
    /// <summary>
    /// Counts down during pursuit and can go below zero; the clamp in Moving keeps the gap at least
    /// 1.
    /// </summary>
    private float surPlusRunTimeToNextAttackTime;
    /// <summary>
    /// Set to 1 by StartAttack and counted down only while an Attack1 or Attack2 state is playing.
    /// </summary>
    private float attackRunTime;
    //Attack Settings

    //HitPoint Settings
    RaycastHit hit;
    //HitPoint Settings

    //Progress Settings
    private float lastProgress;
    //Progress Settings

    //轉頭攝影機
    private Transform miniGame_Zombie_CameraRoot;
    //轉頭攝影機

    #region     Monobehaviour Structure

    private void Awake()
    {
        Settings();
        // Path setup runs in Awake, before OnEnable calls Init, so the tween exists before
        // anything sets its position; with no path container there is no tween to set.
        InitPath();
    }

    private void Settings()
    {
        animator = GetComponentInChildren<Animator>();
        move     = GetComponent<splineMove>();
    }

    /// <summary>
    /// Caches the child named "Root"; while it is not found, every call searches again.
    /// </summary>
    public Transform Root()
    {
        if (root)
        {
            return root;
        }
        root = transform.Find("Root");
        return root;
    }

    // Start is called before the first frame update
    void Start()
    {

    }


    #endregion
    /// <summary>
    /// Runs on every enable, so re-enabling restarts the scream, fade-in and polling. The camera is
    /// pointed at the zombie immediately, and again after one second.
    /// </summary>
    void Init()
    {
        Debug.Log("Init");
        isGameOver = false;
        PlayerRider().LookAt_MiniGame_Zombie_CameraRootForRider();
        LookAt_MiniGame_Zombie_CameraRootDelay();
        LookAt_MiniGame_Zombie_CameraRoot();
        FadeIn();
        SetAnimation(CharacterAction.Scream);
        InvokeRepeating("CheckCharacterActionStatus", 0.1f, 0.1f);
    }

    private void InitPath()
    {
        CheckPathContainer();
        if (isHadPath)
        {
            // Starting and then pausing creates the tween but holds it at position 0; from then on
            // position is set only by writing fullPosition.
            move.StartMove();
            move.Pause(0);
            move.tween.fullPosition = 0;
        }
    }

    private void CheckPathContainer()
    {
        isHadPath = GameManager.instance.pathManager != null;
        if (isHadPath)
        {
            move.pathContainer = GameManager.instance.pathManager;
        }
    }

    private Rider PlayerRider()
    {
        if (playerRider)
        {
            return playerRider;
        }
        playerRider = MiniGame_Zombie_Manager.instance.PlayerRider();
        return playerRider;
    }
    public int GetPlayerRiderPow()
    {
        return PlayerRider().pow;
    }

    public void SetStartPosition()
    {
        Debug.Log("SetStartPosition");
        if (PlayerRider())
        {
            // Places the zombie one unit behind the rider, wrapped to the loop: rider progress 61
            // with duration 50 gives progress 60 and tween position 10.
            progress = PlayerRider().progress - 1;
            move.tween.fullPosition = progress % PlayerRider().GetMoveTweenDuration();
        }
    }
    public void StartRunning()
    {
        isPursuing = true;
        // Example: rider at 40 and zombie at 30 gives a gap of 10, which Moving then shrinks.
        deltaProgress = PlayerRider().progress - progress;
        surPlusRunTimeToNextAttackTime = runTimeToNextAttackTime;
        //攝影機看向自己
        LookAt_MiniGame_Zombie_CameraRoot();
        // Hands the camera back to the rider two seconds after showing the zombie.
        Invoke("LookAt_Player_MiniGame_Zombie_CameraRootForRiderDelay", 2.0f);
    }

    private void LookAt_Player_MiniGame_Zombie_CameraRootForRiderDelay()
    {
        PlayerRider().LookAt_MiniGame_Zombie_CameraRootForRider();
    }

    public void StartAttack()
    {
            attackRunTime = 1;
    }

    public void SetMoveTweenFullPosition(float _progress)
    {
        // C# % keeps the sign of the left operand, so a negative progress gives a negative
        // position, for example -3 % 50 = -3.
        move.tween.fullPosition = _progress % PlayerRider().GetMoveTweenDuration();
    }

    private void FadeIn()
    {
        Transform zombieModel = animator.transform;
        // X and Z start at zero while Y stays 1, so after the 0.5 s delay the model widens into
        // full size over one second.
        zombieModel.localScale = new Vector3(0, 1, 0);
        iTween.ScaleTo(animator.gameObject, iTween.Hash(
            "scale"     , Vector3.one * zombieSize,
            "time"      , 1f,
            "delay"     , 0.5f,
            "easeType"  , iTween.EaseType.easeInOutElastic
            ));
        EffectSystem.instance.LaunchFlash(zombieModel.position + Vector3.up, zombieModel.rotation, zombieModel);
    }

    public void LaunchFire()
    {
        Transform zombieModel = animator.transform;
        EffectSystem.instance.LaunchFire(zombieModel.position + Vector3.up, zombieModel.rotation, zombieModel);
    }

    #region     Update

    private void Update()
    {
    }

    private void CheckCharacterActionStatus()
    {
        // Polling stays idle while pursuing or after death. While the state named Idle is active
        // and one of the four one-shot actions is still recorded, the report repeats every 0.1 s
        // until characterAction changes.
        if (isGameOver)
        {
            return;
        }
        if (isPursuing)
        {
            return;
        }
        switch (characterAction)
        {
            case CharacterAction.Scream:
            case CharacterAction.Attack1:
            case CharacterAction.Attack2:
            case CharacterAction.Hurt   :
                if (CheckAnimationFinished())
                {
                    MiniGame_Zombie_Manager.instance.EventCharacterActionFinish(characterAction, name);
                }
                break;
        }
    }

    private void LateUpdate()
    {
        // Moving runs first so that the ground snap corrects the height of the position Moving has
        // just set.
        Moving();
        UpdateHitPointToGround();
    }

    //Hitting
    private void UpdateHitPointToGround()
    {
        Vector3 rayOrigin = Root().position;
        // The ray starts 10 units above Root and reaches 20 units down, so ground up to 10 units
        // below is found. On a miss Root keeps its position.
        rayOrigin.y += 10f;

        if (Physics.Raycast(rayOrigin, Vector3.down, out hit, 20f, LayerMask.GetMask("Road", "SpeedHump")))
        {
            Root().position = hit.point;
        }
    }

    private void Moving()
    {
        if (isGameOver)
        {
            return;
        }
        if(!isHadPath)
        {
            return;
        }
        // Attack states take precedence over pursuit, even if isPursuing is still true.
        if(GetIfAnimatorStateInfo_IsName("Attack1") || GetIfAnimatorStateInfo_IsName("Attack2"))
        {
            attackRunTime -= Time.deltaTime;
            if(attackRunTime > 0)
            {
                // As attackRunTime falls from 1 to 0, the offset goes from rider-1 to rider-2.
                // Once it reaches zero, progress stops being updated.
                progress = PlayerRider().progress - 2 + attackRunTime ;
                move.tween.fullPosition = progress % PlayerRider().GetMoveTweenDuration(); 
            }
        }
        else
        if (isPursuing)
        {
            Root().localPosition = PlayerRider().modelTransform.localPosition;
            surPlusRunTimeToNextAttackTime -= Time.deltaTime;

            // Example: gap 10, pursuit 4 s, 3 s left gives 10·0.75 = 7.5, so the zombie is 7.5
            // behind. The clamp keeps the gap between 1 and 50, so it ends one unit behind.
            progress = PlayerRider().progress - Mathf.Clamp(deltaProgress * (surPlusRunTimeToNextAttackTime / runTimeToNextAttackTime), 1, 50);

            move.tween.fullPosition = progress % PlayerRider().GetMoveTweenDuration();
            // Per-frame progress change scaled by 20: a step of 0.1 gives 2, which counts as Run
            // and also drives the animator's Speed.
            float delta = (progress - lastProgress) * 20;
            if (delta > 1)
            {
                characterAction = CharacterAction.Run;
            }
            else
            {
                characterAction = CharacterAction.Idle;
            }
            animator.SetFloat("Speed", delta);
        }
        // Updated on every path, so the first pursuit frame after an attack measures from the last
        // attack position.
        lastProgress = progress;
    }

    private Transform MiniGame_Zombie_CameraRoot()
    {
        if (miniGame_Zombie_CameraRoot)
        {
            return miniGame_Zombie_CameraRoot;
        }
        miniGame_Zombie_CameraRoot = transform.Find("Root/CameraRoot");
        return miniGame_Zombie_CameraRoot;
    }

    public void LookAt_MiniGame_Zombie_CameraRootDelay()
    {
        Invoke("LookAt_MiniGame_Zombie_CameraRoot", 1.0f);
    }

    private void LookAt_MiniGame_Zombie_CameraRoot()
    {
        if (MiniGame_Zombie_CameraRoot())
        {
            RiderCameraController.instance.LookAtTarget(miniGame_Zombie_CameraRoot);
        }
    }

    #endregion

    private void OnEnable()
    {
        Init();
    }
    private void OnDisable()
    {
        // Quenches the rider's wheel fire and stops the animation poll started in Init.
        if (PlayerRider())
        {
            PlayerRider().WheelFireQuench();
        }
        CancelInvoke("CheckCharacterActionStatus");
    }

    #region Animation Settings
    /// <summary>
    /// The trigger name is the enum member's name, so the animator needs a trigger for each action
    /// used. Death latches game-over until the next Init, and the one-shot actions end pursuit.
    /// </summary>
    public void SetAnimation(CharacterAction _characterAction)
    {
        animator.SetTrigger(_characterAction.ToString());
        characterAction = _characterAction;
        switch (_characterAction)
        {
            case CharacterAction.Death:
                isGameOver = true;
                break;
            case CharacterAction.Scream:
            case CharacterAction.Attack1:
            case CharacterAction.Attack2:
            case CharacterAction.Hurt:
                isPursuing = false;
                break;
        }
        if (isGameOver)
        {
            Invoke("GameOver", 3);
        }
    }

    private void GameOver()
    {
        MiniGame_Zombie_Manager.instance.EventCharacterActionFinish(characterAction, name);
    }
    /// <summary>
    /// An action counts as finished once layer 0 is back in a state named Idle.
    /// </summary>
    private bool CheckAnimationFinished()
    {
        return GetIfAnimatorStateInfo_IsName("Idle");
    }

    private bool GetIfAnimatorStateInfo_IsName(string _name)
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName(_name);
    }
    #endregion
}
