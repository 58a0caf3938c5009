/*
 * Plays a short float-and-fade effect on a UI element. StartAnimation shows it fully opaque at its
 * origin, and every frame after that it rises and fades until it snaps invisible. Start hides it
 * through Reset.
 */
using UnityEngine;

public class Drinking : MonoBehaviour
{
    public static Drinking instance;
    CanvasGroup canvasGroup;

    float alpha;

    void Awake()
    {
        instance = this;
        Settings();
    }

    void Settings()
    {
        canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
    }

    void Start()
    {
        Reset();
    }

    void Update()
    {
        Animating();
    }

    void Animating()
    {
        // alpha drops by 1 per second, so the element rises to about 180 units over roughly 0.9 s
        // before it is cleared. For example, alpha 0.3 gives y = 140 and opacity 0.6.
        if (alpha > 0.1f)
        {
            alpha -= Time.deltaTime;
            UpdateCanvasGroup();
            transform.localPosition = Vector3.up * (0f + (1f - alpha) * 200f);
        }
        else 
        {
            alpha = 0f;
            UpdateCanvasGroup();
        }
    }

    void UpdateCanvasGroup()
    {
        // Opacity holds at 1 for the first half of the fade, then falls at twice the rate.
        if (alpha > 0.5f)
        {
            canvasGroup.alpha = 1f;
        }
        else 
        {
            canvasGroup.alpha = alpha * 2f;
        }
    }

    public void StartAnimation()
    {
        alpha = 1f;

        canvasGroup.alpha = 1f;
        transform.localPosition = Vector3.up * 0f;
    }

    void Reset()
    {
        canvasGroup.alpha = 0f;
        transform.localPosition = Vector3.zero;
    }
}
