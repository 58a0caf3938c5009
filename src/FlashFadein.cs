/*
 * Plays a flash at a target transform. FadeIn moves this object onto the target's position and
 * rotation, squashes the target's scale, tweens it back to full size and restarts the child
 * particles. When the tween completes, FadeOut destroys this object. Start runs FadeIn on
 * targetAwake when PlayOnAwake is set.
 */
using UnityEngine;

public class FlashFadein : MonoBehaviour
{
    public bool PlayOnAwake;
    public Transform targetAwake;

    private ParticleSystem flashParticles;

    private const float targetSize = 1f;

    private void Awake()
    {
        Settings();
    }

    private void Settings()
    {
        flashParticles = transform.GetComponentInChildren<ParticleSystem>();
    }

    private void Start()
    {
        Init();
    }
    private void Init()
    {
        if (PlayOnAwake && targetAwake != null)
        {
            FadeIn(targetAwake);
        }
    }
    public void FadeIn(Transform _target)
    {
        transform.position = _target.position;
        transform.rotation = _target.rotation;

        // The target starts with zero width and depth but full height. It then grows to a uniform
        // targetSize over 1 second, after a 1.5 second delay.
        _target.localScale = new Vector3(0,targetSize,0);

        iTween.ScaleTo(_target.gameObject, iTween.Hash("scale", Vector3.one * targetSize, "time", 1f,  "delay", 1.5f, "esayType", iTween.EaseType.easeInOutElastic, "oncompletetarget", gameObject, "oncomplete", "FadeOut"));
        // Stopping first makes Play restart the particles from the beginning when an earlier flash
        // is still running.
        if (flashParticles.isPlaying) { flashParticles.Stop(); }
        flashParticles.Play();
    }
    private void FadeOut()
    {
        Destroy(gameObject);
    }

    private void Update()
    {

    }
}
