/*
 * Empty view class; it adds nothing to what BaseView supplies.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIapStoreView : BaseView
{
}
