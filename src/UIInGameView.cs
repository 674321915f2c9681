using UnityEngine;

/// <summary>
/// View exposes the map camera so the mediator can tell whether the light expansion is still
/// running.
/// </summary>
public class UIInGameView : BaseView
{
    /// <summary>
    /// The map camera.
    /// </summary>
	public MapCamera mapCamera;
}
