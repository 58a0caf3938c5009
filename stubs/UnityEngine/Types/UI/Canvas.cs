// Part of the engine stand-in: Canvas and CanvasGroup (UnityEngine), UI event types (UnityEngine.EventSystems).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] Camera m_Camera;
        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
    }

    /// <summary>
    /// Unlike Unity's CanvasGroup, these values are only stored and nothing is faded or kept from
    /// raycasts here, though Selectable.IsInteractable does read interactable and
    /// ignoreParentGroups.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true, m_BlocksRaycasts = true, m_IgnoreParentGroups;
        public float alpha { get => m_Alpha; set { Engine.CheckThread("set_alpha"); m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
        public bool ignoreParentGroups { get => m_IgnoreParentGroups; set => m_IgnoreParentGroups = value; }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { }
    public interface IPointerExitHandler : IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
        // Where Unity's UI marks itself for redraw it asks IsActive(), which throws off the main thread.
        internal void SetDirty() { IsActive(); }
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0 }
        public InputButton button { get; set; }
    }
}
