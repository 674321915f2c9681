// Stand-in for the Unity engine's UI (UnityEngine.UI): graphics and controls as plain state plus events. Not the engine; just enough for the scripts.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material m_material;

        /// <summary>This graphic's own material, made (or copied from the assigned one) on first read, so SetFloat touches only it.</summary>
        public virtual Material material
        {
            get => MaterialInstances.Get(this, ref m_material);
            set => MaterialInstances.Set(this, ref m_material, value);
        }

        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float m_fillAmount = 1f;

        public float fillAmount { get => m_fillAmount; set => m_fillAmount = Mathf.Clamp01(value); }

        /// <summary>Sizes the RectTransform to the sprite's pixel size.</summary>
        public override void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : Graphic { }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    /// <summary>
    /// isOn fires onValueChanged only when it changes. With a group, turning one on first turns the group's others off.
    /// A click flips it, except that an on toggle in a group stays on.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool m_isOn;
        public ToggleGroup m_group;

        public bool isOn { get => m_isOn; set => Set(value); }

        public ToggleGroup group
        {
            get => m_group;
            set
            {
                if (m_group != null) m_group.UnregisterToggle(this);
                m_group = value;
                if (value == null) return;
                value.RegisterToggle(this);
                if (m_isOn) value.NotifyToggleOn(this);
            }
        }

        void Set(bool value)
        {
            if (m_group != null) m_group.RegisterToggle(this);
            if (m_isOn == value) return;
            m_isOn = value;
            if (value && m_group != null) m_group.NotifyToggleOn(this);
            onValueChanged.Invoke(value);
        }

        protected virtual void OnEnable()
        {
            if (m_group != null) m_group.RegisterToggle(this);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !interactable) return;
            if (m_isOn && m_group != null) return;
            isOn = !m_isOn;
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        // Kept outside the component so a copy of the group (Instantiate) starts with its own, empty list.
        static readonly ConditionalWeakTable<ToggleGroup, List<Toggle>> s_toggles = new ConditionalWeakTable<ToggleGroup, List<Toggle>>();

        List<Toggle> Toggles
        {
            get
            {
                List<Toggle> list = s_toggles.GetValue(this, _ => new List<Toggle>());
                list.RemoveAll(t => t == null || !ReferenceEquals(t.m_group, this));
                return list;
            }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (toggle != null && !Toggles.Contains(toggle)) Toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle) => Toggles.Remove(toggle);

        /// <summary>Turns every other toggle of the group off.</summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in Toggles.ToArray())
                if (t != toggle) t.isOn = false;
        }

        /// <summary>Turns all toggles of the group off, firing their events.</summary>
        public void SetAllTogglesOff()
        {
            foreach (Toggle t in Toggles.ToArray()) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        public float value;
    }
}
