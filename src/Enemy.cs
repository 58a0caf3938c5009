/*
 * Tracks an enemy's health, attack animations and time on screen, and reports the outcome through
 * the message center. Damage arrives as MSG_EnemyHit and is subtracted in EnemyHit. Each
 * LateUpdate repeats the attack animation, eases the shared Canvas slider toward HP and, once HP
 * reaches zero, plays the death, stops turret firing through Battery.LaunchChange and unsubscribes
 * from hits. EnemyTime is set by MSG_EnemyEscape, and when it is zero or below the enemy removes
 * itself, clears RPGModel.instance.enemy and sends MSG_GameState with false; EnemyDes sends it
 * with true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    /// <summary>
    ///敌人血量 
    /// </summary>
    public float HP;
    private Animator animator;
    /// <summary>
    /// UI血条
    /// </summary>
    private Slider slider;
    /// <summary>
    /// 龙的种类
    /// </summary>
    public EnemyType enemyType;
    /// <summary>
    /// 龙可持续时间(出场时长)
    /// </summary>
    public float EnemyTime;
    /// <summary>
    /// Created in Start only for boss enemies; only the boss paths play it.
    /// </summary>
    AudioSource audio;
    private void Start()
    {
        // Also registered to MSG_EnemyHit, which is removed at death and, for an enemy that
        // escapes, in OnDestroy.
        MessageCenter.Instance.Register("MSG_EnemyEscape", EnemyEscape);
        MessageCenter.Instance.Register("MSG_EnemyHit", EnemyHitRun);
        animator = transform.GetComponent<Animator>();
        // Every enemy uses the slider at Canvas/Slider; its maximum and value are set from the
        // starting HP, so the bar begins full.
        slider = GameObject.Find("Canvas/Slider").GetComponent<Slider>();
        slider.direction = Slider.Direction.RightToLeft;
        slider.maxValue = HP;
        if (enemyType == EnemyType.boss)
        {
            animator.SetTrigger("Fly Fire Breath Attack High");
            GameObject.Find("FX-FireBreath").GetComponent<ParticleSystem>().Play();
            audio = transform.gameObject.AddComponent<AudioSource>();
            audio.clip = Resources.Load<AudioClip>("Audio/dragonattack");
            audio.Play();
        }
        else
        {
            animator.SetTrigger("Projectile Attack");
            animator.SetTrigger("Head Attack");
        }
        slider.value = HP;
    }
    bool HpFlag = false;
    private void EnemyHitRun(MessageData obj)
    {
        // Hits from the message center pass Hit as false, so they lower HP without the hurt
        // animation.
        EnemyHit(obj.valueInt,false);
    }
    private void OnDestroy()
    {
        MessageCenter.Instance.Remove("MSG_EnemyEscape", EnemyEscape);
        MessageCenter.Instance.Remove("MSG_EnemyHit", EnemyHitRun);
    }
    private void EnemyEscape(MessageData obj)
    {
        // Sets the remaining time directly; a value of zero or less makes the next LateUpdate
        // remove the enemy.
        EnemyTime = obj.valueFloat;
    }
    /// <summary>
    /// 受到攻击
    /// </summary>
    /// <param name="attack"></param>
    public void EnemyHit(float attack,bool Hit)
    {
        if (Hit)
        {
            //龙的受击，导弹，激光是绝杀
            if (enemyType == EnemyType.boss)
            {
                animator.SetTrigger("Fly Take Damage");
            }
            else
            {
                animator.SetTrigger("Take Damage");
            }
        }
        // HP can go below zero; HpFlag tells UpdateEnemyHP to move the bar and check for death.
        HP -= attack;
        HpFlag = true;
    }

    void UpdateEnemyHP()
    {
        if (HpFlag)
        {
            // The bar jumps up at once if HP rose but eases down, covering Time.deltaTime*5 of the
            // gap each frame, about 8% at 60 fps.
            if (slider.value < HP)
            {
                slider.value = HP;
            }
            else if (slider.value > HP)
            {
                slider.value = Mathf.Lerp(slider.value, HP, Time.deltaTime * 5);
            }
            // Clears HpFlag and removes the hit subscription, so further MSG_EnemyHit messages no
            // longer reach this enemy.
            if (HP <= 0)
            {
                HpFlag = false;
                EnemyDeath();
                Battery.LaunchChange = false;
                MessageCenter.Instance.Remove("MSG_EnemyHit", EnemyHitRun);
            }
        }
    }
    /// <summary>
    /// 爷的能量值到尽头
    /// </summary>
    void EnemyDeath()
    {
        if (enemyType == EnemyType.boss)
        {
            animator.SetTrigger("Die");
            audio.clip = Resources.Load<AudioClip>("Audio/dragondead");
            audio.Play();
        }
        else
        {
            animator.SetTrigger("Die");
        }
        slider.gameObject.SetActive(false);
    }
    /// <summary>
    /// 敌人动画
    /// </summary>
    float time_fire;
    /// <summary>
    /// Reports a win with the enemy type; unlike the timeout path, it does not clear
    /// RPGModel.instance.enemy.
    /// </summary>
    public void EnemyDes()
    {
        Destroy(this.transform.gameObject);
        MessageCenter.Instance.Send("MSG_GameState", new MessageData(true, enemyType));
    }
    private void LateUpdate()
    {
        EnemyAnim_Play();
        UpdateEnemyHP();
        // Destroy takes effect at the end of the frame, so the model reference is cleared and the
        // loss reported in this same frame.
        if (EnemyTime <= 0)
        {
            Destroy(this.transform.gameObject);
            RPGModel.instance.enemy = null;
            MessageCenter.Instance.Send("MSG_GameState", new MessageData(false, enemyType));
        }
    }
    void EnemyAnim_Play()
    {
        time_fire += Time.deltaTime;
        // Replays the opening attack about every 15 seconds.
        if (time_fire >=15)
        {
            if (enemyType == EnemyType.boss)
            {
                animator.SetTrigger("Fly Fire Breath Attack High");
                GameObject.Find("FX-FireBreath").GetComponent<ParticleSystem>().Play();
                audio.Play();
            }
            else
            {
                animator.SetTrigger("Projectile Attack");
                animator.SetTrigger("Head Attack");
            }
            time_fire = 0;
        }
    }
}
