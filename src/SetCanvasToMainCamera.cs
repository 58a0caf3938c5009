/*
 * On Start, points the Canvas on this object at the main camera, but only if both exist and the
 * canvas renders in Screen Space - Camera mode.
 */
using UnityEngine;

public class SetCanvasToMainCamera : MonoBehaviour {
    private Canvas canvas;
    private void Awake() {
        Settings();
    }
    private void Settings() {
        canvas = GetComponent<Canvas>();
    }
    private void Start() {
        Init();
    }
    private void Init() {
        if (canvas && Camera.main != null && canvas.renderMode == RenderMode.ScreenSpaceCamera) {
            canvas.worldCamera = Camera.main;
        }
    }
}
