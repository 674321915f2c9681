using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A named widget of a panel (AutoContainer adds it on first use). It forwards clicks and toggle
/// changes to the actions the mediator set, only while the panel's events are enabled, and tracks
/// whether the pointer holds it down.
/// </summary>
public class AutoWidget : MonoBehaviour, IAutoWidget, IPointerDownHandler, IPointerUpHandler
{
    AutoContainer m_container;
    Action m_buttonAction;
    Action<bool> m_toggleAction;
    bool m_buttonListened = false;
    bool m_toggleListened = false;
    bool m_pressed = false;
    bool m_hasNormalColor = false;
    Color m_normalColor;

    /// <summary>
    /// Price-like texts turn this colour when the compared value does not cover them.
    /// </summary>
    static readonly Color SHORT_COLOR = Color.red;

    public void SetContainer(AutoContainer container) {
        m_container = container;
    }

    bool eventEnable {
        get { return m_container.EVENT_ENABLE; }
    }

    void OnDisable() {
        // A hidden button cannot be released by the pointer, so it stops counting as held.
        m_pressed = false;
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (eventEnable) {
            m_pressed = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        m_pressed = false;
    }

    public void ClearPressed() {
        m_pressed = false;
    }

    public bool IsVirtual() {
        return false;
    }

    public GameObject GetGameObj() {
        return gameObject;
    }

    public void SetEnable(bool enable) {
        gameObject.SetActive(enable);
    }

    public bool IsButtonPressed() {
        return m_pressed;
    }

    public void SetValue(object value) {
        if (value is Sprite) {
            Image image = GetComponent<Image>();
            if (image != null) {
                image.sprite = (Sprite)value;
            }
            return;
        }
        setText(value == null ? "" : value.ToString());
    }

    public void SetAutoTextValue(int value, int compareValue) {
        setText(value.ToString());
        Text text = GetComponent<Text>();
        if (text != null) {
            if (!m_hasNormalColor) {
                m_normalColor = text.color;
                m_hasNormalColor = true;
            }
            text.color = compareValue >= value ? m_normalColor : SHORT_COLOR;
        }
    }

    public void SetButtonEvent(Action action) {
        m_buttonAction = action;
        if (m_buttonListened) {
            return;
        }
        Button button = GetComponent<Button>();
        if (button == null) {
            // A widget clicked without a Button of its own (a text or an image) gets one.
            button = gameObject.AddComponent<Button>();
            m_container.HookButton(button);
        }
        button.onClick.AddListener(onButtonClick);
        m_buttonListened = true;
    }

    public void SetToggleChangeEvent(Action<bool> action) {
        m_toggleAction = action;
        if (m_toggleListened) {
            return;
        }
        Toggle toggle = GetComponent<Toggle>();
        if (toggle != null) {
            toggle.onValueChanged.AddListener(onToggleChanged);
            m_toggleListened = true;
        }
    }

    public void SetToggleValue(bool value) {
        Toggle toggle = GetComponent<Toggle>();
        if (toggle != null) {
            toggle.isOn = value;
        }
    }

    void setText(string value) {
        Text text = GetComponent<Text>();
        if (text != null) {
            text.text = value;
        }
        TextMesh textMesh = GetComponent<TextMesh>();
        if (textMesh != null) {
            textMesh.text = value;
        }
    }

    void onButtonClick() {
        if (eventEnable && m_buttonAction != null) {
            m_buttonAction();
        }
    }

    void onToggleChanged(bool value) {
        if (eventEnable && m_toggleAction != null) {
            m_toggleAction(value);
        }
    }
}
