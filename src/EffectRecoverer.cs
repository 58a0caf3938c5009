/*
 * Returns a pooled effect object to ObjectPoolMag after a delay. Stop turns looping off on every
 * child particle system, caching those systems and their original loop flags on first use, then
 * schedules Return. RecoveDelay schedules the same Return without touching looping. Return puts
 * the cached loop flags back, unparents the object and hands it to the pool.
 */
using UnityEngine;
public class EffectRecoverer : MonoBehaviour
{
    private void Awake()
    {
        Settings();
    }

    private void Settings()
    {
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    private void Init()
    {

    }
    int particleSystemCount = 0;
    ParticleSystemInfo[] particleSystemInfo;
    ParticleSystem[] particleSystems;
    public void ResetToStartStatus()
    {
    }


    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// EffectSystem reaches this through SendMessage when it spawns an effect with a positive
    /// delay. The method name is invoked as a string, so renaming Return breaks it without a
    /// compile error.
    /// </summary>
    public void RecoveDelay(float _delay = 1)
    {
        Invoke("Return", _delay);
    }

    private void ResetParticleSystemInfos()
    {
        // The cache is only filled by ParticleSystems(). If only RecoveDelay was ever used, the
        // count is still 0 and no loop flags are restored.
        if (particleSystemCount > 0)
        {
            for (int i = 0; i < particleSystemCount; i++)
            {
                particleSystems[i].loop = particleSystemInfo[i].loop;
            }
        }
    }
    private void Return()
    {
        ResetParticleSystemInfos();
        // Unparenting first means the pooled object no longer follows its former parent and is not
        // destroyed along with it.
        transform.parent = null;
        ObjectPoolMag._instance.Return(this.gameObject);
    }
    public void Stop(float _delay = 1)
    {
        // GetComponentsInChildren returns an array, possibly empty, so Return is still scheduled
        // for an object with no particle systems.
        if (ParticleSystems() != null)
        {
            foreach (var particleSystem in ParticleSystems())
            {
                // With looping off, running cycles finish naturally instead of being cut off, and
                // the delay gives them time to end.
                particleSystem.loop = false;
            }
            Invoke("Return", _delay);
        }
    }
    /// <summary>
    /// Caches on the first call only; later calls return the same array, so particle systems added
    /// to the object afterwards are never seen.
    /// </summary>
    ParticleSystem[] ParticleSystems()
    {
        if (particleSystems != null)
            return particleSystems;
        particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
        particleSystemCount = particleSystems.Length;
        if (particleSystemCount > 0)
        {
            particleSystemInfo = new ParticleSystemInfo[particleSystemCount];
            for (int i = 0; i < particleSystemCount; i++)
            {
                particleSystemInfo[i].loop = particleSystems[i].loop;
            }
        }
        return particleSystems;
    }
}
