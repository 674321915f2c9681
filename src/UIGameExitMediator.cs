/*
 * In-game exit screen. Popup fills the boss hint image and the shared result widgets, then shows
 * the screen. Home ends the game, switches to the tavern and tracks the exit with the current
 * level. Back hides the screen and reopens the pause screen.
 */
using UnityEngine;

public class UIGameExitMediator : BaseMediator
{
    [Inject]
    public IGameCtxModel m_modelGameCtx { get; set; }

    [Inject]
    public IPlayerModel m_modelPlayer { get; set; }

    [Inject]
    public IMapItemModel m_modelMapItem { get; set; }

    [Inject]
    public GameOverSignal m_signalGameOver { get; set; }

    public override void OnRegister()
    {
		base.OnRegister();
		m_ui.SetButtonEvent("btnBack", onBack);
		m_ui.SetButtonEvent("btnExit", onHome);
    }

	protected override void onEnterScene()
	{
		gameObject.SetActive(false);
	}

	protected override void onPopup(object param)
	{
		m_ui.GetWidget("BossPic").SetValue(m_modelGameCtx.LEVEL_INFO.bossInfo.m_hintImg);
		UICommon.SetGameResult(m_ui, m_modelGameCtx, m_modelPlayer, m_modelMapItem);

		gameObject.SetActive(true);
	}

	void onHome()
	{
		// Set before Dispatch, so the field already holds false while the game-over signal is
		// handled.
		m_signalGameOver.HERO_DIE = false;
		m_signalGameOver.Dispatch(0, false);
        m_signalSwitchScene.Dispatch(eScene.Tavern);
        m_serviceTrack.Track("ExitGame", m_modelGameCtx.CURRENT_LEVEL);
	}

    void onBack()
    {
		gameObject.SetActive(false);
		m_signalPopupUI.Dispatch(eUI.GamePause, null);
    }
}
