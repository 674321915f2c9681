/*
 * Game-over screen. Popup plays the hero's game-over clip, fills the shared result widgets, shows
 * the screen and starts the game-over music. The revive button offers a revive through an ad. Only
 * a successful ad dispatches the revive signal and hides the screen. Home switches to the tavern.
 */
using UnityEngine;

public class UIGameOverMediator : BaseMediator
{
    [Inject]
    public IGameCtxModel m_modelGameCtx { get; set; }

	[Inject]
	public IHeroModel m_modelHero { get; set;}

	[Inject]
	public IPlayerModel m_modelPlayer { get; set;}

	[Inject]
	public IMapItemModel m_modelMapItem { get; set; }

    [Inject]
    public IAdService m_serviceAd { get; set; }

    [Inject]
    public ReviveHeroSignal m_signalReviveHero { get; set; }

    public override void OnRegister()
    {
		base.OnRegister();
		m_ui.SetButtonEvent("btnHome", onReturnHome);
        m_ui.SetButtonEvent("btn1up", onRevive);
    }

    protected override void onEnterScene()
    {
        gameObject.SetActive(false);
    }

    protected override void onPopup(object param)
    {
        m_ui.GetWidget<UIAnimatorPlayer>("Hero").PlayClip(m_modelGameCtx.HERO_INFO.m_gameOverAnim);

        UICommon.SetGameResult(m_ui, m_modelGameCtx, m_modelPlayer, m_modelMapItem);

        gameObject.SetActive(true);

        // Both checks must pass: once REVIVED is true, the button stays hidden even when an ad is
        // available.
        if (m_serviceAd.HasAd() && !m_modelGameCtx.REVIVED)
        {
            m_ui.GetWidget("btn1up").SetEnable(true);
        }
        else
        {
            m_ui.GetWidget("btn1up").SetEnable(false);
        }

		m_serviceAudio.PlayMusic("Sound/Bgm/GameOver", false, 0.6f);
    }

    void onRevive()
    {
        m_serviceAd.PlayAd(onReviveDone);
    }

    void onReturnHome()
    {
        m_signalSwitchScene.Dispatch(eScene.Tavern);
    }

    /// <summary>
    /// The ad service calls this with the outcome. On failure the screen stays up and the button
    /// stays shown.
    /// </summary>
    void onReviveDone(bool success)
    {
        if (success)
        {
            m_signalReviveHero.Dispatch();
            gameObject.SetActive(false);
        }
    }
}
