/*
 * Runs the tavern screen. Its buttons open the achievement, magic bag, collection and credits
 * popups or switch to the road map, and each hero widget opens that hero's info popup. The
 * current-hero marker follows the hero-select signal. Each update refreshes the magic bag model
 * and swaps the bag button's sprites only when the bag moves between empty, partly filled and
 * full. Any button click dispatches the tutorial touch signal.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITavernMediator : BaseMediator
{
    /// <summary>
    /// Coin count at the last sprite change, used to detect when the bag's state changes.
    /// </summary>
    private int m_curCoin;

    [Inject]
    public IHeroModel m_modelHero { get; set; }

    [Inject]
    public IMagicBagModel m_modelMagicBag { get; set; }

    [Inject]
    public IGameCtxModel m_modelGameContext { get; set; }
    
    [Inject]
    public HeroSelectChangeSignal m_signalHeroSelectChange { get; set; }

    [Inject]
    public TutorialTouchSignal m_signalTutorialTouch { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();

        m_ui.SetButtonEvent("btnFlag", () => { m_signalPopupUI.Dispatch(eUI.Achievement, null); });
        m_ui.SetButtonEvent("btnMagic", () => { m_signalPopupUI.Dispatch(eUI.MagicBag, null); });
        m_ui.SetButtonEvent("btnBook", () => { m_signalPopupUI.Dispatch(eUI.Collect, null); });
        m_ui.SetButtonEvent("btnCredits", () => { m_signalPopupUI.Dispatch(eUI.Credits, null); });
        m_ui.SetButtonEvent("btnExplore", () => { m_signalSwitchScene.Dispatch(eScene.RoadMap); });
        m_ui.SetButtonEvent("btnWaitress", () => { m_signalSwitchScene.Dispatch(eScene.Iap); });
        // The Iap scene switch is bound above, but the button stays disabled here.
        m_ui.SetButtonEnable("btnWaitress", false);
        // The listener is removed in OnRemove, so it does not outlive this mediator.
        m_signalHeroSelectChange.AddListener(onHeroSelectChange);
    }

    public override void OnRemove()
    {
        base.OnRemove();
        m_signalHeroSelectChange.RemoveListener(onHeroSelectChange);
    }

    protected override void onEnterScene()
    {
        // Called directly so the current-hero markers are right on entry, not only after the next
        // selection change.
        onHeroSelectChange();
        foreach (HeroInfo info in m_modelHero.HERO_LIST)
        {
            string id = info.m_heroId;
            // Each lambda captures its own local copy of the hero id.
            m_ui.GetWidget(id).SetButtonEvent(() => { onSelectHero(id); });
        }

        // Forced so the sprites are set on entry even when the state matches the stored m_curCoin.
        refreshBagButton(true);

        // Picks one of the two tavern tracks with equal odds, at volume 0.6.
        if (Random.value > 0.5f)
        {
            m_serviceAudio.PlayMusic("Sound/Bgm/Tavern01", true, 0.6f);
        }
        else
        {
            m_serviceAudio.PlayMusic("Sound/Bgm/Tavern02", true, 0.6f);
        }
    }

    protected override void onUpdate()
    {
        // Refresh recomputes the coin count from elapsed time; without it COIN_COUNT would keep
        // its last value.
        m_modelMagicBag.Refresh();
        refreshBagButton();
    }

    protected override void onAnyButtonClk()
    {
        m_signalTutorialTouch.Dispatch();
    }

    private void onHeroSelectChange()
    {
        foreach (HeroInfo info in m_modelHero.HERO_LIST)
        {
            // The marker shows only on the widget whose id equals the context's current hero.
            m_ui.GetWidget<ItemTavernHero>(info.m_heroId).m_flagCurrent.SetActive(info.m_heroId == m_modelGameContext.CURRENT_HERO);
        }
    }

    private void onSelectHero(string heroId)
    {
        m_signalPopupUI.Dispatch(eUI.HeroInfo, heroId);
    }

    private void refreshBagButton(bool force = false)
    {
        int curCoinCnt = m_modelMagicBag.COIN_COUNT;
        if (isBagStatusChange(m_curCoin, curCoinCnt) || force)
        {
            Button btnMagicBag = m_ui.GetWidget<Button>("btnMagic");
            Image imgMagicBag = m_ui.GetWidget<Image>("btnMagic");
            MagicBagInfo info = m_modelMagicBag.GetBagInfo();
            Sprite normalSprite = null;
            Sprite highlightSprite = null;
            // These three branches match the states in isBagStatusChange; only a full bag shows
            // the gold flash.
            if (curCoinCnt == 0)
            {
                normalSprite = info.m_empty;
                highlightSprite = info.m_emptyGlow;

                m_ui.GetWidget("goldFlash").SetEnable(false);
            }
            else if (m_modelMagicBag.IS_FULL)
            {
                normalSprite = info.m_full;
                highlightSprite = info.m_fullGlow;

                m_ui.GetWidget("goldFlash").SetEnable(true);
            }
            else
            {
                normalSprite = info.m_half;
                highlightSprite = info.m_halfGlow;

                m_ui.GetWidget("goldFlash").SetEnable(false);
            }
            imgMagicBag.sprite = normalSprite;
            // Highlighted and disabled states reuse the normal sprite, and the pressed state shows
            // the glow version.
            btnMagicBag.spriteState = new SpriteState() { highlightedSprite = normalSprite, pressedSprite = highlightSprite, disabledSprite = normalSprite };
            m_curCoin = curCoinCnt;
        }
    }

    private bool isBagStatusChange(int oldCoinCnt, int curCoinCnt)
    {
        int referenceCoinCnt = m_modelMagicBag.GetBagInfo().m_coinCount;
        // Encodes 0 as empty, 1 as at or above capacity and -1 as partly filled. For example, with
        // capacity 40, going from 12 to 25 coins is -1 to -1, so it returns false.
        int oldStatus = oldCoinCnt == 0 ? 0 : oldCoinCnt >= referenceCoinCnt ? 1 : -1;
        int curStatus = curCoinCnt == 0 ? 0 : curCoinCnt >= referenceCoinCnt ? 1 : -1;
        return (oldStatus != curStatus);
    }
}
