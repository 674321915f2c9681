/*
 * Status signals: pause and resume with two bools, game over with an int, a bool and a HERO_DIE
 * property, and hero revival.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class PauseResumeSignal : Signal<bool, bool>
{
	public PauseResumeSignal()
	{

	}
}

public class GameOverSignal : Signal<int, bool>
{
	public bool HERO_DIE{ get; set; }

	public GameOverSignal()
	{

	}
}

public class ReviveHeroSignal : Signal
{
	public ReviveHeroSignal()
	{

	}
}
