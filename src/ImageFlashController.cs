/*
 * Pulses the alpha of the attached Image between 0 and 1 at speed units per second while flashing
 * is on. StopFlash does not cut the pulse short. The current rise runs to full, the fade runs
 * down, and only then is the image disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFlashController : MonoBehaviour
{
    private Image image;
    private Color color = Color.white;
    private float speed = 1;
    private bool flashKey = false;

    /// <summary>
    /// Direction of the pulse: true while alpha rises toward 1, false while it falls toward 0.
    /// </summary>
    private bool alphaUp = false;

    protected virtual void Awake()
    {
        Settings();
    }

    private void Settings()
    {
        image = gameObject.GetComponent<Image>();
    }

    protected virtual void Start()
    {
        Init();
    }
    private void Init()
    {
        Reset();
    }
    /// <summary>
    /// With alpha at 0 and flashing off, the first Update disables the image, so it stays hidden
    /// until StartFlash.
    /// </summary>
    private void Reset()
    {
        SetColorAlpha(0);
    }
    private void SetColorAlpha(float _alpha)
    {
        color.a = _alpha;
        image.color = color;
    }
    /// <summary>
    /// The speed given is alpha per second. For example, 2 takes about 0.45 s to rise from 0 past
    /// 0.9, where alpha snaps to 1.
    /// </summary>
    public void StartFlash(float _sp)
    {
        speed = _sp;
        flashKey = true;
        image.enabled = true;
    }
    public void StopFlash()
    {
        flashKey = false;
    }
    protected virtual void Update()
    {
        UpdateFlash();
    }
    /// <summary>
    /// Both ends use a 0.1 margin and then snap to exactly 0 or 1 before the direction flips.
    /// </summary>
    private void UpdateFlash()
    {
        if (alphaUp)
        {
            if (color.a > 0.9f)
            {
                SetColorAlpha(1);
                alphaUp = false;
            }
            else
            {
                color.a += Time.deltaTime * speed;
                SetColorAlpha(color.a);
            }
        }
        else
        {
            if (color.a < 0.1f)
            {
                // Once the image is disabled near zero alpha, nothing changes until StartFlash
                // enables it again.
                if (image.enabled)
                {
                    if (flashKey)
                    {
                        SetColorAlpha(0);
                        alphaUp = true;
                    }
                    else
                    {
                        SetColorAlpha(0);
                        image.enabled = false;
                    }
                }
            }
            else
            {
                color.a -= Time.deltaTime * speed;
                SetColorAlpha(color.a);
            }
        }
    }
}
