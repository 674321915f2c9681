/*
 * Pause screen. Popup shows it and dispatches pause with (true, true), and back hides it and
 * dispatches (false, true). Home hides it and pops up the exit screen without dispatching resume.
 */
using UnityEngine;

public class UIGamePauseMediator : BaseMediator
{
	[Inject]
	public PauseResumeSignal m_signalPauseResume{ get; set; }

    public override void OnRegister()
    {
		base.OnRegister();
		m_ui.SetButtonEvent("btnBack", onBack);
        m_ui.SetButtonEvent("btnHome", onHome);
    }

    protected override void onEnterScene()
    {
        gameObject.SetActive(false);
    }

    protected override void onPopup(object param)
    {
        gameObject.SetActive(true);

        m_signalPauseResume.Dispatch(true, true);
    }

    void onBack()
    {
        gameObject.SetActive(false);
		m_signalPauseResume.Dispatch(false, true);
    }

    void onHome()
    {
        gameObject.SetActive(false);
        m_signalPopupUI.Dispatch(eUI.GameExit, null);
    }
}
