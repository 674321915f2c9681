/*
 * Tutorial view type with no members beyond BaseView.
 */
using UnityEngine;

public class UITutorialView : BaseView
{
}
