using System;
using UnityEngine;

/// <summary>
/// Stands in for a widget name the panel does not hold: every call does nothing.
/// </summary>
public class VirtualWidget : IAutoWidget
{
    public static readonly VirtualWidget Instance = new VirtualWidget();

    public bool IsVirtual() { return true; }

    public GameObject GetGameObj() { return null; }

    public void SetEnable(bool enable) { }

    public void SetValue(object value) { }

    public void SetAutoTextValue(int value, int compareValue) { }

    public void SetButtonEvent(Action action) { }

    public void SetToggleChangeEvent(Action<bool> action) { }

    public void SetToggleValue(bool value) { }

    public bool IsButtonPressed() { return false; }
}
