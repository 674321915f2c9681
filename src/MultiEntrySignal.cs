/*
 * UI refresh signals: distance with two ints, level gold with one int, and an ad reward refresh
 * with no arguments.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class DistanceRefreshSignal : Signal<int, int>
{
    public DistanceRefreshSignal()
    {

    }
}

public class LevelGoldRefreshSignal : Signal<int>
{
    public LevelGoldRefreshSignal()
    {

    }
}

public class AdRewardRefreshSignal : Signal
{
    public AdRewardRefreshSignal()
    {

    }
}
