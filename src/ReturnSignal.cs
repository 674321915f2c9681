/*
 * A signal with no arguments, so dispatching it passes no data to listeners.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class ReturnSignal : Signal
{
	public ReturnSignal()
	{

	}
}
