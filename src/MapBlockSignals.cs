/*
 * Map block signals: a trap trigger with its type and info, and a box opening with its loot type,
 * position and a collection flag.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class TriggerTrapSignal : Signal<eTrapType, TrapInfo>
{
	public TriggerTrapSignal()
	{

	}
}

public class OpenBoxSignal : Signal<eLootType, Vector2i>
{
	public bool IS_COLLECTION{ get; set; }

	public OpenBoxSignal()
	{

	}
}
