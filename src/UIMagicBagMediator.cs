/*
 * Runs a bottom panel showing the coins held in the magic bag. setInfo copies the name, portrait,
 * fill, coin counts and full flag from IMagicBagModel; it runs on popup and again on each onSecond
 * call, so the display follows the model while open. Collecting dispatches CollectBagMoneySignal,
 * closes the panel and plays a coin sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMagicBagMediator : BaseMediator
{
    [Inject]
    public IMagicBagModel m_modelMagicBag { get; set; }

    [Inject]
    public CollectBagMoneySignal m_signalCollectBagMoney { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();

        m_ui.SetButtonEvent("Mask", onBottomHide);
        m_ui.SetButtonEvent("btnFetchMoney", onCollectMoney);
    }

    protected override void onEnterScene()
    {
        m_ui.GetWidget<RectTransform>("Content").localPosition = new Vector2(0, -300);
        m_ui.SetEnable("Mask", false);
    }

    protected override void onSecond()
    {
        setInfo();
    }


    protected override void onPopup(object param)
    {
        setInfo();

        m_ui.SetEnable("Mask", true);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("Content").gameObject, 0.1f, Vector3.zero);
    }


    private void setInfo()
    {
        var bagInfo = m_modelMagicBag.GetBagInfo();

        m_ui.SetValue("txtName", bagInfo.m_name);

        m_ui.GetWidget<Image>("iconHD").sprite = bagInfo.m_hdProfile;
        m_ui.GetWidget<Image>("iconHD").SetNativeSize();

        m_ui.SetImageFillAmount("progressBag", m_modelMagicBag.FILL_PERCENT);

        m_ui.SetValue("txtCurCoin", m_modelMagicBag.COIN_COUNT.ToString());
        // The current and maximum counts are separate labels, for example "12" and " / 50".
        m_ui.SetValue("txtMaxCoin", " / " + bagInfo.m_coinCount);

        m_ui.SetEnable("flagFull", m_modelMagicBag.IS_FULL);
        // Collecting is offered only when at least one coin is held.
        m_ui.SetButtonEnable("btnFetchMoney", m_modelMagicBag.COIN_COUNT > 0);
    }

    private void onCollectMoney()
    {

        // The collect request goes out before the panel closes; the sound plays last.
        m_signalCollectBagMoney.Dispatch();

        onBottomHide();

        m_serviceAudio.PlaySoundEffect("Sound/Se/coin");
    }
}
