/*
 * Runs game-wide control on top of the mediator lifecycle. It keeps a queue of delayed callbacks,
 * filled by DelayCallSignal and drained on each update. It saves through the saving service when
 * the system pauses, and turns the return signal into a popup or a scene change. Registering
 * attaches the three listeners before dispatching StartupSignal, so startup handlers can already
 * queue delayed calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One queued delayed call: if judgeFunc is null it counts down by frames; otherwise it fires on
/// the first update where judgeFunc returns true, and restFrame is ignored.
/// </summary>
class DelayAct
{
    public int restFrame;
    public Func<bool> judgeFunc;
    public Action callback;

    public DelayAct(int frame, Func<bool> judgeCall, Action call)
    {
        restFrame = frame;
        judgeFunc = judgeCall;
        callback = call;
    }
}

public class GameCtrlMediator:BaseMediator
{
    [Inject]
    public ISavingService m_serviceSaving {get;set;}

    [Inject]
    public IMapItemModel m_modelMapItem{get;set;}

    [Inject]
    public IGameCtxModel m_modelGameCtx {get;set;}

    [Inject]
    public SystemStatusSignal m_signalSystemStatus{get;set;}

    [Inject]
    public DelayCallSignal m_signalDelayCall{get;set;}

    [Inject]
    public StartupSignal m_signalStartup{get;set;}

    [Inject]
    public ReturnSignal m_signalReturn{get;set;}

    List<DelayAct> m_delayActions = new List<DelayAct>();

    public override void OnRegister()
    {
        base.OnRegister();
        m_signalSystemStatus.AddListener(onSystemStatusChanged);
        m_signalDelayCall.AddListener(onDelayCall);
        m_signalReturn.AddListener(onReturn);

        m_signalStartup.Dispatch();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        m_signalSystemStatus.RemoveListener(onSystemStatusChanged);
        m_signalDelayCall.RemoveListener(onDelayCall);
        m_signalReturn.RemoveListener(onReturn);
    }

    protected override void onUpdate ()
    {
        if (m_delayActions.Count > 0)
        {
            // Due actions are collected first and run afterwards, because a callback may dispatch
            // DelayCallSignal and add to m_delayActions while the foreach above is enumerating it;
            // such a new action is first checked on the next update.
            List<DelayAct> removeList = new List<DelayAct>();
            foreach (DelayAct act in m_delayActions)
            {
                if (act.judgeFunc == null)
                {
                    act.restFrame--;
                    // Example: a frame count of 2 fires on the second update (2→1→0), and a count
                    // of 0 or less fires on the first.
                    if (act.restFrame <= 0)
                    {
                        removeList.Add(act);
                    }
                }
                else
                {
                    if (act.judgeFunc())
                    {
                        removeList.Add(act);
                    }                    
                }
            }

            foreach (DelayAct act in removeList)
            {
                if (act.callback != null)
                {
                    act.callback();
                }
                m_delayActions.Remove(act);
            }
        }        
    }

    void onDelayCall(int frame, Func<bool> judgeCall, Action callback)
    {
        m_delayActions.Add(new DelayAct(frame, judgeCall, callback));
    }

    void onSystemStatusChanged(eSysStatus status)
    {
        if(status == eSysStatus.pause)
        {
            m_serviceSaving.Save();
        }
    }

    void onReturn()
    {
        // Return signals are ignored while a scene switch is in progress.
        if(m_modelGameCtx.IN_LOADING)
            return;

        // Nothing happens in game; the tavern asks to close the game, the Iap scene goes back to
        // the scene it was opened from, and any other scene goes to the tavern.
        if(m_modelGameCtx.CURRENT_SCENE != eScene.InGame)
        {
            if(m_modelGameCtx.CURRENT_SCENE == eScene.Tavern)
            {
                m_signalPopupUI.Dispatch(eUI.CloseGame, null);
                return;
            }

            if(m_modelGameCtx.CURRENT_SCENE == eScene.Iap)
            {
                m_signalSwitchScene.Dispatch(m_modelGameCtx.LAST_SCENE);
                return;
            }

            m_signalSwitchScene.Dispatch(eScene.Tavern);
        }
    }
}
