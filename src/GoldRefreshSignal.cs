/*
 * Carries a gold change and its source eUI; PlayerModel.UpdateGold dispatches it.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class GoldRefreshSignal : Signal<int, eUI>
{
    public GoldRefreshSignal()
    {

    }
}
