/*
 * Visual effect signals: a bare camera shock, a camera status change, and a tomb bonus at a
 * Vector2i position.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class CameraShockSignal : Signal
{
	public CameraShockSignal()
	{

	}
}

public class CameraStatusChangeSignal : Signal<eCameraStatus>
{
	public CameraStatusChangeSignal()
	{

	}
}

public class FetchTombBonusSignal : Signal<Vector2i>
{
	public FetchTombBonusSignal()
	{

	}
}
