/*
 * Page notices for hero selection changed, hero hired, tutorial touch and new level unlocked; only
 * the hire signal carries data, a string.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class HeroSelectChangeSignal : Signal
{
    public HeroSelectChangeSignal()
    {

    }
}

public class HeroHiredSignal : Signal<string>
{
    public HeroHiredSignal()
    {

    }
}

public class TutorialTouchSignal : Signal
{
    public TutorialTouchSignal()
    {

    }
}

public class NewLevelUnlockSignal : Signal
{
    public NewLevelUnlockSignal()
    {

    }
}
