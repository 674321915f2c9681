/*
 * Store view type with no members beyond BaseView.
 */
using UnityEngine;

public class UIStoreView : BaseView
{
}
