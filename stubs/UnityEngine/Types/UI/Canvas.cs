// Part of the engine stand-in: Canvas and CanvasGroup (UnityEngine), UI event types (UnityEngine.EventSystems).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] Camera m_Camera;
        [SerializeField] int m_SortingOrder;
        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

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
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
        // Where Unity's UI marks itself for redraw it asks IsActive(), which throws off the main thread.
        internal void SetDirty() { IsActive(); }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentInputModule = null; selectedObject = eventSystem ? eventSystem.currentSelectedGameObject : null; }
        public object currentInputModule { get; }
        public GameObject selectedObject { get; set; }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; } = 1;
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
    }

    /// <summary>No pointer ever rests over UI here; selection is only kept.</summary>
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject m_Selected;
        public static EventSystem current
        {
            get { systems.RemoveAll(s => s == null); foreach (EventSystem s in systems) if (s.isActiveAndEnabled) return s; return null; }
            set { systems.Remove(value); systems.Insert(0, value); }
        }
        public EventSystem() { systems.Add(this); }
        public GameObject currentSelectedGameObject => m_Selected;
        public void SetSelectedGameObject(GameObject selected) { m_Selected = selected; }
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
