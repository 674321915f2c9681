/// <summary>
/// Switches to the scene given as parameter 0 and stays retained across the steps that follow.
/// Outside Boot it shows the loading screen, hides the old scene's UIs and waits 40 frames through
/// DelayCallSignal. It then sets the new scene, shows its UIs and waits 2 more frames. Finally it
/// hides the loading screen, clears IN_LOADING, releases itself and dispatches
/// SwitchSceneDoneSignal. From Boot it skips straight to setting the new scene.
/// </summary>
public class SwitchSceneCmd : BaseCommand
{
    [Inject]
    public IGameCtxModel m_modelGameContext {get;set;}

    [Inject]
    public DelayCallSignal m_signalDelayCall {get;set;}

    [Inject]
    public ShowLoadingSignal m_signalShowLoading {get;set;}

    [Inject]
    public UISwitchSignal m_signalUISwitch {get;set;}

    [Inject]
    public SwitchSceneDoneSignal m_signalSwitchSceneDone{get;set;}

    public override void Execute()
    {
        m_destScene = getParam(0).ToStruct<eScene>();
        Retain();

        m_modelGameContext.LAST_SCENE = m_modelGameContext.CURRENT_SCENE;

        if(m_modelGameContext.CURRENT_SCENE != eScene.Boot)
        {
            m_signalShowLoading.Dispatch(true,false,onLoadingShowed);
        }
        else
        {
            onLoadingHide();
        }

        // This is set on the Boot path too; the step that clears it runs on a later frame, so it
        // cannot be cleared first.
        m_modelGameContext.IN_LOADING = true;
    }

    void onLoadingShowed()
    {
        foreach(eUI uiType in m_modelGameContext.GetSceneUIs(m_modelGameContext.CURRENT_SCENE))
            m_signalUISwitch.Dispatch(uiType, false);

        m_signalDelayCall.Dispatch(40, null, onLoadingHide);
    }

    void onLoadingHide()
    {      
        m_modelGameContext.CURRENT_SCENE = m_destScene;

        foreach(eUI uiType in m_modelGameContext.GetSceneUIs(m_modelGameContext.CURRENT_SCENE))
            m_signalUISwitch.Dispatch(uiType, true);

        m_signalDelayCall.Dispatch(2, null, onHiding);
    }

    void onHiding()
    {
        m_signalShowLoading.Dispatch(false,false,onSwitchDone);
    }

    void onSwitchDone()
    {
        m_modelGameContext.IN_LOADING = false;

        Release();
        m_signalSwitchSceneDone.Dispatch(m_destScene);
    }

    eScene m_destScene;
}
