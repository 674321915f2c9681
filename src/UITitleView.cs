/*
 * Title view type with no members beyond BaseView.
 */
using UnityEngine;

public class UITitleView : BaseView
{
}
