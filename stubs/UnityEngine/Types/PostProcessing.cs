// Part of the engine stand-in: UnityEngine.Rendering.PostProcessing, the post-processing layer a camera carries (no effect is drawn).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessLayer : MonoBehaviour { }
}
