/*
 * Shows a floating "+N" sweat popup. StartAnimation fills in the total from whichever game manager
 * exists and puts the popup at full opacity at the origin, but does nothing in recorder mode. Each
 * frame, alpha then drops by deltaTime and the popup rises, until it is hidden.
 */
using TMPro;
using UnityEngine;

public class Sweat : MonoBehaviour {
    public static Sweat instance;
    private CanvasGroup canvasGroup;
    float alpha = 0f;
    private TMP_Text textMesh;
    private void Awake() {
        instance = this;
        Settings();
    }
    private void Settings() {
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        textMesh = gameObject.GetComponentInChildren<TMP_Text>();
    }
    private void Start() {
        Reset();
    }
    private void Update() {
        Animating();
    }
    private void Animating() {
        // Starting at alpha 1, the rise lasts about 0.9 s and ends 180 units up, at alpha 0.1.
        if (alpha > .1f) {
            alpha -= Time.deltaTime;
            UpdateCanvasGroup();
            transform.localPosition = Vector3.up * (0 + (1 - alpha) * 200f);
        } else {
            alpha = 0;
            UpdateCanvasGroup();
        }
    }
    void UpdateCanvasGroup() {
        if (alpha > .5f) {
            canvasGroup.alpha = 1;
        } else {
            // Opacity stays full until alpha reaches 0.5, then fades linearly: alpha 0.25 shows at
            // 0.5.
            canvasGroup.alpha = alpha * 2f;
        }
    }
    public void StartAnimation() {
        if (Global.isRecorderMode) {
            return;
        }
        if (GameManager.instance) {
            textMesh.text = "+" + GameManager.instance.sweatSum;
        } else if (GameManagerForVideoModel.instance) {
            textMesh.text = "+" + GameManagerForVideoModel.instance.sweatSum;
        }
        alpha = 1f;
        canvasGroup.alpha = 1f;
        transform.localPosition = Vector3.up * 0;
    }
    void Reset() {
        canvasGroup.alpha = 0f;
        transform.localPosition = Vector3.zero;

    }
}
