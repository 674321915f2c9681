using UnityEngine;

/// <summary>
/// View for the level map.
/// </summary>
public class UIMapView : BaseView
{
}
