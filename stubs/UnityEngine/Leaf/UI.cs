// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.CanvasGroup): graphics and controls as plain state plus events. Not the engine; just enough for the scripts.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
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

    public class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite;
        public Type type;
        public bool preserveAspect;
        public float m_fillAmount = 1f;

        public float fillAmount { get => m_fillAmount; set => m_fillAmount = Mathf.Clamp01(value); }

        /// <summary>Sizes the RectTransform to the sprite's pixel size.</summary>
        public override void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;

        public override void SetNativeSize()
        {
            if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite selectedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public SpriteState spriteState;

        /// <summary>interactable, and no CanvasGroup above (up to one that ignores its parents) forbids it.</summary>
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    /// <summary>
    /// isOn fires onValueChanged only when it changes. With a group, turning one on first turns the group's others off.
    /// A click flips it, except that an on toggle in a group without allowSwitchOff stays on.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        /// <summary>The checkmark; shown (enabled) while on.</summary>
        public Graphic graphic;
        public bool m_isOn;
        public ToggleGroup m_group;

        public bool isOn { get => m_isOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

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

        void Set(bool value, bool notify)
        {
            if (m_group != null) m_group.RegisterToggle(this);
            if (m_isOn == value) return;
            m_isOn = value;
            if (value && m_group != null) m_group.NotifyToggleOn(this, notify);
            if (graphic != null) graphic.enabled = value;
            if (notify) onValueChanged.Invoke(value);
        }

        protected virtual void OnEnable()
        {
            if (m_group != null) m_group.RegisterToggle(this);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (m_isOn && m_group != null && !m_group.allowSwitchOff) return;
            isOn = !m_isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        // Kept outside the component so a copy of the group (Instantiate) starts with its own, empty list.
        static readonly ConditionalWeakTable<ToggleGroup, List<Toggle>> s_toggles = new ConditionalWeakTable<ToggleGroup, List<Toggle>>();

        public bool allowSwitchOff;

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
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle t in Toggles.ToArray())
                if (t != toggle)
                {
                    if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
                }
        }

        public bool AnyTogglesOn() => Toggles.Exists(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => Toggles.FindAll(t => t.isOn);

        /// <summary>Turns all toggles of the group off, firing their events.</summary>
        public void SetAllTogglesOff(bool sendCallback = true)
        {
            foreach (Toggle t in Toggles.ToArray())
            {
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public float m_value;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Clamped to [minValue, maxValue] (rounded with wholeNumbers); fires onValueChanged when it changes.</summary>
        public float value { get => m_value; set => Set(value, true); }
        public void SetValueWithoutNotify(float v) => Set(v, false);

        public float normalizedValue
        {
            get => maxValue == minValue ? 0f : Mathf.InverseLerp(minValue, maxValue, m_value);
            set => this.value = Mathf.Lerp(minValue, maxValue, value);
        }

        void Set(float v, bool notify)
        {
            v = Mathf.Clamp(v, Mathf.Min(minValue, maxValue), Mathf.Max(minValue, maxValue));
            if (wholeNumbers) v = Mathf.Round(v);
            if (m_value == v) return;
            m_value = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }
}
