/*
 * Declares StrangeIoC signals for game flow events. Each is an empty subclass whose generic
 * arguments set the payload passed to Dispatch: a string for hiring, purchasing and map items, and
 * a LevelParam for unlocking.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class StartupSignal : Signal
{
	public StartupSignal()
	{
		
	}
}

public class FetchAdRewardSignal : Signal
{
    public FetchAdRewardSignal()
    {

    }
}

public class HireHeroSignal : Signal<string>
{
    public HireHeroSignal()
    {

    }
}

public class PurchaseItemSignal : Signal<string>
{
    public PurchaseItemSignal()
    {

    }
}

public class CollectBagMoneySignal : Signal
{
	public CollectBagMoneySignal()
	{

	}
}

public class EnterLevelSignal : Signal
{
	public EnterLevelSignal()
	{

	}
}

public class UnlockLevelSignal : Signal<LevelParam>
{
    public UnlockLevelSignal()
    {

    }
}

public class FindRandomMapItemSignal : Signal<string>
{
	/// <summary>
	/// This property lives on the signal instance itself, apart from the dispatch arguments.
	/// </summary>
	public string MAP_ITEM_ID{ get; set; }

	public FindRandomMapItemSignal()
	{

	}
}
