using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// View with no fields of its own; UILoadingMediator drives the loading cover.
/// </summary>
public class UILoadingView : BaseView
{
}
