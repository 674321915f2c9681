using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives a panel's mediator its widgets by name. The widgets are the panel's descendants at any
/// depth, inactive ones included; the nearest one wins when two share a name.
/// </summary>
public class AutoContainer : MonoBehaviour, IAutoContainer
{
    Dictionary<string, Transform> m_descendants = new Dictionary<string, Transform>();
    HashSet<Button> m_hookedButtons = new HashSet<Button>();
    Action<string> m_clkHook;
    bool m_eventEnable = true;

    public bool EVENT_ENABLE {
        get { return m_eventEnable; }
    }

    public IAutoWidget GetWidget(string name) {
        Transform t = findDescendant(name);
        if (t == null) {
            return VirtualWidget.Instance;
        }
        AutoWidget widget = t.GetComponent<AutoWidget>();
        if (widget == null) {
            widget = t.gameObject.AddComponent<AutoWidget>();
            widget.SetContainer(this);
        }
        return widget;
    }

    public T GetWidget<T>(string name) where T : Component {
        Transform t = findDescendant(name);
        if (t == null) {
            return null;
        }
        return t.GetComponent<T>();
    }

    public void SetEnable(string name, bool enable) {
        GetWidget(name).SetEnable(enable);
    }

    public void SetValue(string name, object value) {
        GetWidget(name).SetValue(value);
    }

    public void SetButtonEvent(string name, Action action) {
        GetWidget(name).SetButtonEvent(action);
    }

    public void SetButtonEnable(string name, bool enable) {
        Button button = GetWidget<Button>(name);
        if (button != null) {
            button.interactable = enable;
        }
    }

    public void SetImageFillAmount(string name, float amount) {
        Image image = GetWidget<Image>(name);
        if (image != null) {
            image.fillAmount = amount;
        }
    }

    public void SetEventEnable(bool enable) {
        m_eventEnable = enable;
        if (!enable) {
            // A button held when input goes off must be pressed again once it comes back.
            foreach (var widget in GetComponentsInChildren<AutoWidget>(true)) {
                widget.ClearPressed();
            }
        }
    }

    public void SetButtonClkHook(Action<string> hook) {
        m_clkHook = hook;
        collectDescendants();
    }

    /// <summary>
    /// Lets the click hook hear this button (once, however often it is asked).
    /// </summary>
    public void HookButton(Button button) {
        if (m_hookedButtons.Contains(button)) {
            return;
        }
        m_hookedButtons.Add(button);
        button.onClick.AddListener(() => {
            if (m_eventEnable && m_clkHook != null) {
                m_clkHook(button.name);
            }
        });
    }

    Transform findDescendant(string name) {
        Transform t;
        if (m_descendants.TryGetValue(name, out t) && t != null) {
            return t;
        }
        // Not cached yet, or destroyed since: the panel may have changed, so it is walked again.
        collectDescendants();
        if (m_descendants.TryGetValue(name, out t) && t != null) {
            return t;
        }
        return null;
    }

    /// <summary>
    /// Walks the panel breadth first, caching each name's nearest object, and hooks every button
    /// found when a click hook is set.
    /// </summary>
    void collectDescendants() {
        m_descendants.Clear();
        var queue = new Queue<Transform>();
        queue.Enqueue(transform);
        while (queue.Count > 0) {
            Transform parent = queue.Dequeue();
            for (int i = 0; i < parent.childCount; ++i) {
                Transform child = parent.GetChild(i);
                if (!m_descendants.ContainsKey(child.name)) {
                    m_descendants.Add(child.name, child);
                }
                if (m_clkHook != null) {
                    Button button = child.GetComponent<Button>();
                    if (button != null) {
                        HookButton(button);
                    }
                }
                queue.Enqueue(child);
            }
        }
    }
}
