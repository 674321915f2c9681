using System;
using UnityEngine;

/// <summary>
/// One named widget of a panel. A name the panel lacks gives a virtual widget, whose calls change
/// nothing, so callers can skip the null check.
/// </summary>
public interface IAutoWidget
{
    bool IsVirtual();

    GameObject GetGameObj();

    void SetEnable(bool enable);

    /// <summary>
    /// A Text or TextMesh shows value.ToString(); an Image takes a Sprite.
    /// </summary>
    void SetValue(object value);

    /// <summary>
    /// Shows value and colours it by whether compareValue covers it, e.g. a price against the
    /// player's gold.
    /// </summary>
    void SetAutoTextValue(int value, int compareValue);

    /// <summary>
    /// Replaces the action the button's click calls.
    /// </summary>
    void SetButtonEvent(Action action);

    void SetToggleChangeEvent(Action<bool> action);

    void SetToggleValue(bool value);

    /// <summary>
    /// True between pointer down and pointer up while the panel's events are enabled.
    /// </summary>
    bool IsButtonPressed();
}
