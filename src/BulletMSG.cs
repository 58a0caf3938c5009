using DG.Tweening;
using UnityEngine;

/// <summary>
/// Homes each frame toward the enemy's first child, and applies damage by tag once within 2 units.
/// </summary>
public class BulletMSG : MonoBehaviour
{
    public float deathtimer = 5;
    private float timer;
    AudioSource audio;
    private void Awake()
    {
        audio = GetComponent<AudioSource>();
    }
    private void Update()
    {
        if (RPGModel.instance.enemy != null)
        {
            // Moves 20% of the remaining gap per frame, so the closing speed depends on frame
            // rate.
            transform.position = Vector3.Lerp(transform.position, RPGModel.instance.enemy.transform.GetChild(0).position, 0.2f);
        }
        else
        {
            Destroy(gameObject);
        }
        timer += Time.deltaTime;
        // Lifetime cap in seconds, for shells that never come within range.
        if (timer >= deathtimer)
        {
            Destroy(gameObject);
        }
        if ((RPGModel.instance.enemy != null) && Vector3.Distance(RPGModel.instance.enemy.transform.GetChild(0).position, transform.position) <= 2)
        {
            if (transform.tag == "Bullet")
            {
                MessageCenter.Instance.Send("MSG_EnemyHit", new MessageData(RPGModel.instance.Battery_hurtNum));
                Destroy(gameObject);
            }
            if (transform.tag == "Missile")
            {
                // A Missile-tagged prefab needs an AudioSource, or this call fails. Its clip plays
                // from a one-shot object at this point, so the missile's destruction does not cut it off.
                AudioSource.PlayClipAtPoint(audio.clip, transform.position);
                MessageCenter.Instance.Send("MSG_EnemyHit", new MessageData(RPGModel.instance.Miss_hurtNum));
                Destroy(gameObject);
            }
        }
    }
}
