/*
 * Shows a frame-rate readout on this object's TMP_Text, refreshed once a second from only the
 * current frame's deltaTime, truncated (0.04 s → 25 FPS). Values above 20 show green, 11–20
 * yellow, and anything lower red.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    TMP_Text textMesh;

    int fps;

    void Awake()
    {
        Settings();
    }

    void Settings()
    {
        textMesh = this.gameObject.GetComponent<TMP_Text>();
    }

    void Start()
    {
        InvokeRepeating("UpdateFPS", 1f, 1f);
    }

    void UpdateFPS()
    {
        fps = (int)(1f / Time.deltaTime);
        textMesh.text = "FPS : " + fps;

        if (fps > 20)
        {
            textMesh.color = Color.green;
        }
        else if (fps > 10)
        {
            textMesh.color = Color.yellow;
        }
        else
        {
            textMesh.color = Color.red;
        }
    }
}
