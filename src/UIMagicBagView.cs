/*
 * Adds no members to BaseView; all behaviour comes from its base.
 */
using UnityEngine;

public class UIMagicBagView : BaseView
{
}
