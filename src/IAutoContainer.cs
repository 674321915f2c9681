using System;
using UnityEngine;

/// <summary>
/// A panel's widgets, found by name among its descendants.
/// </summary>
public interface IAutoContainer
{
    /// <summary>
    /// The widget of that name, or a virtual widget when the panel has no such descendant.
    /// </summary>
    IAutoWidget GetWidget(string name);

    /// <summary>
    /// The component T on the named descendant; null when the name or the component is missing.
    /// </summary>
    T GetWidget<T>(string name) where T : Component;

    void SetEnable(string name, bool enable);

    void SetValue(string name, object value);

    void SetButtonEvent(string name, Action action);

    void SetButtonEnable(string name, bool enable);

    void SetImageFillAmount(string name, float amount);

    /// <summary>
    /// While disabled, button clicks, toggle changes and held buttons of the panel are ignored.
    /// </summary>
    void SetEventEnable(bool enable);

    /// <summary>
    /// The hook hears the click of every button of the panel, with the button's name.
    /// </summary>
    void SetButtonClkHook(Action<string> hook);
}
