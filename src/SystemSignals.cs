/*
 * System signals for status, delayed calls, loading screens, scene switches, UI toggles, popups,
 * widget lookup and notifications; each generic argument list sets what Dispatch passes.
 * GetWidgetSignal also carries a settable WIDGET property on the instance. IapService dispatches
 * ShowNotifySignal with its message text.
 */
using System;
using UnityEngine;
using strange.extensions.signal.impl;

public class SystemStatusSignal : Signal<eSysStatus>
{
    public SystemStatusSignal()
    {

    }
}

public class DelayCallSignal : Signal<int, Func<bool>, Action>
{
    public DelayCallSignal()
    {

    }
}

public class ShowLoadingSignal : Signal<bool, bool, Action>
{
    public ShowLoadingSignal()
    {

    }
}

public class SwitchSceneSignal : Signal<eScene>
{
    public SwitchSceneSignal()
    {

    }
}

public class UISwitchSignal : Signal<eUI, bool>
{
    public UISwitchSignal()
    {

    }
}

public class SwitchSceneDoneSignal : Signal<eScene>
{
    public SwitchSceneDoneSignal()
    {

    }
}

public class PopupUISignal : Signal<eUI, object>
{
    public PopupUISignal()
    {

    }
}

public class GetWidgetSignal : Signal<eUI, string>
{
    public AutoWidget WIDGET { get; set; }

    public GetWidgetSignal()
    {
        
    }
}

public class ShowNotifySignal : Signal<string>
{
    public ShowNotifySignal()
    {

    }
}
