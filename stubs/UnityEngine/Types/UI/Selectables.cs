// Part of the engine stand-in: UnityEngine.UI controls (Selectable, Button, Toggle, ToggleGroup, Slider) with Unity's events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] bool m_Interactable = true;

        /// <summary>Interactable, and not inside a CanvasGroup that blocks interaction, as Unity's.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }
    }

    /// <summary>The host's "click" presses a button through OnPointerClick, as a tap does.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group { get => m_Group; set { m_Group = value; if (m_Group != null && m_IsOn && IsActive()) m_Group.NotifyToggleOn(this); } }
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {   // a group that may not be left empty keeps this one on
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)) { m_IsOn = true; m_Group.NotifyToggleOn(this, notify); }
            }
            if (notify) onValueChanged.Invoke(m_IsOn);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        Toggle[] Members() => Array.FindAll(Object.FindObjectsOfType<Toggle>(), t => t.group == this && t.IsActive());
        public bool AnyTogglesOn() => Array.Exists(Members(), t => t.isOn);
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle t in Members())
                if (t != toggle) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Unity's Slider.Direction also has BottomToTop and TopToBottom; this stub has only the
        /// two horizontal ones.
        /// </summary>
        public enum Direction { LeftToRight, RightToLeft }

        [SerializeField] Direction m_Direction = Direction.LeftToRight;
        [SerializeField] float m_MaxValue = 1f, m_Value;

        public Direction direction { get => m_Direction; set => m_Direction = value; }
        /// <summary>
        /// There is no minValue here, so the lower end is fixed at 0 and a negative maxValue makes
        /// the range run from maxValue to 0; re-clamping raises no onValueChanged, which Unity's
        /// Slider has and raises when the value changes.
        /// </summary>
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        /// <summary>Clamped to the range from 0 to maxValue.</summary>
        public virtual float value { get => m_Value; set => m_Value = Mathf.Clamp(value, Mathf.Min(0f, m_MaxValue), Mathf.Max(0f, m_MaxValue)); }
    }
}
