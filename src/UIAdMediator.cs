/*
 * Popup for a video ad reward. The panel shows the reward gold and offers either playing an ad or
 * fetching a pending reward. The buttons are refreshed on each popup and whenever
 * AdRewardRefreshSignal fires.
 */
using UnityEngine;

public class UIAdMediator:BaseMediator
{
    [Inject]
    public IAdModel m_modelAd {get;set;}

    [Inject]
    public IAdService m_serviceAd {get;set;}

    [Inject]
    public AdRewardRefreshSignal m_signalAdRewardRefresh {get;set;}

    [Inject]
    public FetchAdRewardSignal m_signalFetchAdReward {get;set;}

    public override void OnRegister ()
    {
        base.OnRegister ();

        m_ui.SetButtonEvent("Mask", onBottomHide);
        m_ui.SetButtonEvent("btnPlay", onPlayVideoAd);
        m_ui.SetButtonEvent("btnFetch", onFetchReward);

        m_signalAdRewardRefresh.AddListener(onRewardStatusRefresh);
    }

    public override void OnRemove ()
    {
        base.OnRemove ();
        m_signalAdRewardRefresh.RemoveListener(onRewardStatusRefresh);
    }

    protected override void onEnterScene()
    {
        m_ui.GetWidget<RectTransform>("Content").localPosition = new Vector2(0, -300);
        m_ui.SetEnable("Mask", false);
    }

    protected override void onPopup(object param)
    {
        refreshButtonByStatus();
        m_ui.SetValue("txtMoney", m_modelAd.GetRewardGoldCount().ToString());
        m_ui.SetEnable("Mask", true);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("Content").gameObject, 0.1f, Vector3.zero);
    }

    void onPlayVideoAd()
    {
        // The service reports back through onPlayDone; only a successful play marks the ad as
        // played, and the buttons change when the refresh signal arrives.
        m_serviceAd.PlayAd(onPlayDone);
    }

    void onFetchReward()
    {
        m_signalFetchAdReward.Dispatch();
        onBottomHide();
        m_serviceAudio.PlaySoundEffect("Sound/Se/coin");
    }

    void onPlayDone(bool success)
    {
        if (success)
        {
            m_modelAd.SetAdPlayed();
        }
    }

    void onRewardStatusRefresh()
    {
        refreshButtonByStatus();
    }

    void refreshButtonByStatus()
    {
        // Exactly one of the two buttons is enabled: fetch while a reward is pending, play
        // otherwise.
        m_ui.SetEnable("btnFetch", m_modelAd.HasPendingReward());
        m_ui.SetEnable("btnPlay", !m_modelAd.HasPendingReward());
    }
}
