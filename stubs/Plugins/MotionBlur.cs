// Stand-in for the legacy MotionBlur image effect; nothing is rendered here, so it only keeps its settings.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MotionBlur : MonoBehaviour
{
    /// <summary>How much of the previous frames stays on screen (the effect caps it at 0.92).</summary>
    [Range(0f, 0.92f)] public float blurAmount = 0.8f;
}
