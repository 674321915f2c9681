/*
 * Hero signals: control input with a direction, status changes with an int and a Vector2i, and a
 * bare notice that hero info changed.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class ControlHeroSignal : Signal<eControlHero, eDirection>
{
	public ControlHeroSignal()
	{

	}
}

public class HeroStatusChangeSignal : Signal<eHeroStatus, int, Vector2i>
{
	public HeroStatusChangeSignal()
	{

	}
}

public class HeroInfoChangeSignal : Signal
{
	public HeroInfoChangeSignal()
	{

	}
}

public class QueryHeroInfoSignal : Signal
{
	/// <summary>
	/// These four settable properties live on the signal instance itself rather than in dispatch
	/// arguments.
	/// </summary>
	public bool IS_MAX_HP{ get; set; }
	public bool IN_FAST_MOVING{ get; set; }
	public bool INVINCIBLE{ get; set; }
	public int HP{ get; set; }

	public QueryHeroInfoSignal()
	{

	}
}
