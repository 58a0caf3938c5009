/*
 * Flies this object toward target along a curved path, then destroys it. Each frame it aims at the
 * target and pitches up in proportion to the remaining share of the starting distance. It then
 * steps forward without passing the target. Inside 0.5 units it sends "slope:0" to Flutter and
 * destroys itself.
 */
using System.Collections;
using UnityEngine;

public class ProjectileTest : MonoBehaviour
{
    public float speed = 10f;
    public GameObject target;
    private float distanceToTarget;
    bool move = true;
    // Start is called before the first frame update
    void Start()
    {
        distanceToTarget = Vector3.Distance(transform.position, target.transform.position);
        StartCoroutine(Shoot());
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator Shoot()
    {
        while (move)
        {
            Vector3 targetPos = target.transform.position;
            transform.LookAt(targetPos);
            // slop is 45 degrees at the starting distance and falls in proportion as the object
            // closes in, so at half the distance it is 22.5. The clamp limits the pitch to 42, and
            // the negative X rotation tilts the nose up.
            float slop = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45f;
            transform.rotation *= Quaternion.Euler(Mathf.Clamp(-slop, -42, 42), 0, 0);
            float distance = Vector3.Distance(transform.position, target.transform.position);
            if (distance < 0.5f)
            {
                move = false;
            }

            // The step never exceeds the remaining distance, so the object can't pass the target
            // in one frame.
            transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distance));
            yield return null;
        }
        StartCoroutine(Des());
    }

    IEnumerator Des()
    {
        // Resets the Flutter slope to 0 before destroying the object; Destroy takes effect at the
        // end of the frame.
        UnityMessageManager.Instance.SendMessageToFlutter("slope:" + 0f);
        Destroy(this.gameObject);
        yield return null;
    }
}
