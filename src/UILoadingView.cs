using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIL loading view.
/// </summary>
public class UILoadingView : BaseView
{
}
