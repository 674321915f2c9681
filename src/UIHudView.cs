/*
 * Empty view class; it adds nothing to what BaseView supplies.
 */
using UnityEngine;

public class UIHudView : BaseView
{
}
