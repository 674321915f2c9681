/*
 * Map signals: boss status with a bool and a float, and a bare level start notice.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class BossStatusChangeSignal : Signal<bool, float>
{
	public BossStatusChangeSignal()
	{

	}
}

public class StartLevelSignal : Signal
{
	public StartLevelSignal()
	{

	}
}
