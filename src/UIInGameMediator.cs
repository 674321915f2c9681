/*
 * Runs the in-game HUD. Each frame, onUpdate turns the held direction button into a move command
 * and counts down the skill cooldown mask. Signal listeners added in OnRegister update the hearts,
 * gold, distance, progress bar, boss bar and game-over countdown, and OnRemove removes every one
 * of them. onEnterScene parks six pad panels off-screen, and open and close tween them in and out
 * between those same offsets and zero. Input is switched off at registration and on death, and
 * only onPopup and onHeroRevive switch it back on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIInGameMediator : BaseMediator
{
    // ====================================================================
    //                             Constants
    // ====================================================================

    public const float SKILL_COOL_DOWN_TIME = 15f;

    // ====================================================================
    //                             Attributes
    // ====================================================================

    private IAutoWidget m_btnLeft;
    /// <summary>
    /// The four direction buttons, left included, are polled in onUpdate rather than bound as click
    /// events, so holding one keeps sending a move on each frame.
    /// </summary>
    private IAutoWidget m_btnRight;
    private IAutoWidget m_btnUp;
    private IAutoWidget m_btnDown;

    /// <summary>
    /// The last current distance reported by DistanceRefreshSignal; onDistanceRefreshed compares
    /// the next value against it to detect a step backwards. onPopup resets it to 0.
    /// </summary>
    private int m_curDistance;
    /// <summary>
    /// Seconds of skill cooldown left; 0 means the skill is ready. Only onUpdate counts it down,
    /// and onPopup, onHeroRevive and the clamp in onUpdate reset it to 0.
    /// </summary>
    private float m_skillCooldownTimer;
    /// <summary>
    /// Set while the forward-hint blink coroutine runs, so a second backwards step cannot start an
    /// overlapping blink.
    /// </summary>
    private bool m_showingForwardSign;

    // ====================================================================
    //                             Properties
    // ====================================================================

    [Inject]
    public IGameCtxModel m_modelGameContext { get; set; }

    [Inject]
    public IHeroModel m_modelHero { get; set; }

    [Inject]
    public IStoreModel m_modelSupply { get; set; }

    [Inject]
    public ISkillModel m_modelSkill { get; set; }

    [Inject]
    public ControlHeroSignal m_signalControlHero { get; set; }

    [Inject]
    public HeroStatusChangeSignal m_signalHeroStatusChange { get; set; }

    [Inject]
    public DistanceRefreshSignal m_signalDistanceRefresh { get; set; }

    /// <summary>
    /// Used as a query: after Dispatch, this class reads HP, IS_MAX_HP, IN_FAST_MOVING and
    /// INVINCIBLE from the signal object itself, so each read here comes right after a Dispatch.
    /// </summary>
    [Inject]
    public QueryHeroInfoSignal m_signalQueryHeroInfo { get; set; }

    [Inject]
    public HeroInfoChangeSignal m_signalHeroInfoChange { get; set; }

    [Inject]
    public LevelGoldRefreshSignal m_signalLevelGoldRefresh { get; set; }

    [Inject]
    public PauseResumeSignal m_signalPauseResume { get; set; }

    [Inject]
    public BossStatusChangeSignal m_signalBossStatusChange { get; set; }

    [Inject]
    public GameOverSignal m_signalGameOver { get; set; }

    [Inject]
    public ReviveHeroSignal m_signalReviveHero { get; set; }

    // ====================================================================
    //                             Public Methods
    // ====================================================================
    /// <summary>
    /// Called when register.
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();

        // The direction widgets are cached once, so onUpdate does not look them up on every frame.
        m_btnLeft = m_ui.GetWidget("btnLeft");
        m_btnRight = m_ui.GetWidget("btnRight");
        m_btnUp = m_ui.GetWidget("btnUp");
        m_btnDown = m_ui.GetWidget("btnDown");

        m_ui.SetButtonEvent("btnSkill", onUseSkill);
        m_ui.SetButtonEvent("btnUseSupply", onUseSupply);
        m_ui.SetButtonEvent("btnPause", () =>
        {
            m_signalPopupUI.Dispatch(eUI.GamePause, null);
        });

        // Buttons stay inert from registration until onPopup turns events on after setting up the
        // HUD.
        m_ui.SetEventEnable(false);

        m_signalHeroStatusChange.AddListener(onHeroStatusChange);
        m_signalDistanceRefresh.AddListener(onDistanceRefreshed);
        m_signalHeroInfoChange.AddListener(onHeroInfoChange);
        m_signalLevelGoldRefresh.AddListener(onGoldRefreshed);
        m_signalBossStatusChange.AddListener(onBossStatusChanged);
        m_signalPauseResume.AddListener(onGamePauseResume);
        m_signalGameOver.AddListener(onGameOver);
        m_signalReviveHero.AddListener(onHeroRevive);
    }

    /// <summary>
    /// Removes the same eight listeners OnRegister added, so that none of the handlers below run
    /// after this mediator is removed.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        m_signalHeroStatusChange.RemoveListener(onHeroStatusChange);
        m_signalDistanceRefresh.RemoveListener(onDistanceRefreshed);
        m_signalHeroInfoChange.RemoveListener(onHeroInfoChange);
        m_signalLevelGoldRefresh.RemoveListener(onGoldRefreshed);
        m_signalBossStatusChange.RemoveListener(onBossStatusChanged);
        m_signalPauseResume.RemoveListener(onGamePauseResume);
        m_signalGameOver.RemoveListener(onGameOver);
        m_signalReviveHero.RemoveListener(onHeroRevive);
    }

    protected override void onEnterScene()
    {
        gameObject.SetActive(true);

        // These offsets must match the targets in close(), since open() and close() tween between
        // them and zero.
        m_ui.GetWidget<RectTransform>("DPadContent").localPosition = new Vector2(-400, 0f);
        m_ui.GetWidget<RectTransform>("SkillPadContent").localPosition = new Vector2(0, -200f);
        m_ui.GetWidget<RectTransform>("HPPadContent").localPosition = new Vector2(0, 160f);
        m_ui.GetWidget<RectTransform>("ScorePadContent").localPosition = new Vector2(0, 160f);
        m_ui.GetWidget<RectTransform>("BossPadContent").localPosition = new Vector2(260f, 0);
        m_ui.GetWidget<RectTransform>("PPadContent").localPosition = new Vector2(0f, -160f);

        // The forward hint starts hidden; only the blink coroutine toggles it afterwards.
        m_ui.GetWidget("hintForward").SetEnable(false);
    }

    protected override void onUpdate()
    {
        // The else-if chain gives one direction per frame, in the priority left, right, up, down,
        // and dispatches None on each frame with no button held.
        if (m_btnLeft.IsButtonPressed())
        {
            m_signalControlHero.Dispatch(eControlHero.move, eDirection.left);
        }
        else if (m_btnRight.IsButtonPressed())
        {
            m_signalControlHero.Dispatch(eControlHero.move, eDirection.right);
        }
        else if (m_btnUp.IsButtonPressed())
        {
            m_signalControlHero.Dispatch(eControlHero.move, eDirection.up);
        }
        else if (m_btnDown.IsButtonPressed())
        {
            m_signalControlHero.Dispatch(eControlHero.move, eDirection.down);
        }
        else
        {
            m_signalControlHero.Dispatch(eControlHero.move, eDirection.None);
        }

        // Counts down while the timer is positive. With a 15 s cooldown and 6 s left, the mask
        // fill is 6 / 15 = 0.4. Once the timer crosses zero it is clamped to 0, the mask is
        // cleared and the skill button is re-enabled.
        if (m_skillCooldownTimer > 0)
        {
            m_skillCooldownTimer -= Time.deltaTime;
            if (m_skillCooldownTimer <= 0)
            {
                m_skillCooldownTimer = 0;
                m_ui.SetImageFillAmount("maskSkillCooldown", 0f);
                m_ui.SetButtonEnable("btnSkill", true);
            }
            else
            {
                m_ui.SetImageFillAmount("maskSkillCooldown", m_skillCooldownTimer / SKILL_COOL_DOWN_TIME);
            }
        }
    }

    protected override void onPopup(object param)
    {
        // Slides the panels in, then resets per-run state so a restarted level does not inherit
        // the previous run's cooldown, distance or hint flag.
        open();

        m_skillCooldownTimer = 0;
        m_curDistance = 0;
        m_showingForwardSign = false;

        // Heart slots 1 to 8: backgrounds show only up to the hero's initial HP (initHP 5 shows
        // backgrounds 1 to 5), while every heart icon is turned on.
        for (int i = 1; i <= 8; i++)
        {
            m_ui.SetEnable("HeartBg" + i, i <= m_modelGameContext.HERO_INFO.m_initHP);
            m_ui.SetEnable("heart" + i, true);
        }

        var skillInfo = m_modelSkill.GetSkill(m_modelGameContext.HERO_INFO.m_skill);
        m_ui.GetWidget<Image>("iconSkill").sprite = skillInfo.m_skillIcon;
        m_ui.SetImageFillAmount("maskSkillCooldown", 0f);
        m_ui.SetButtonEnable("btnSkill", true);

        // The supply button is shown only when supplies remain, and its icon and count are set
        // only in that case.
        m_ui.SetEnable("btnUseSupply", m_modelGameContext.CURRENT_SUPPLY_COUNT > 0);
        if (m_modelGameContext.CURRENT_SUPPLY_COUNT > 0)
        {
            m_ui.GetWidget<Image>("iconSupply").sprite = m_modelSupply.GetSupplyById(m_modelGameContext.CURRENT_SUPPLY).m_icon;
            m_ui.SetValue("txtSupplyCnt", m_modelGameContext.CURRENT_SUPPLY_COUNT.ToString());
        }

        m_ui.SetValue("txtDistance", "0m");
        m_ui.SetValue("txtGold", "0");

        // The boss bar starts empty, and the boss icon is resized to its sprite's native size
        // after it is swapped.
        m_ui.GetWidget<Image>("BossHP").fillAmount = 0f;
        m_ui.GetWidget("iconBoss").SetValue(m_modelGameContext.LEVEL_INFO.bossInfo.m_iconInGame);
        m_ui.GetWidget<Image>("iconBoss").SetNativeSize();

        // Restores the progress bar and hides the countdown text, undoing what onGameOver switches
        // on a countdown.
        m_ui.SetEnable("ProgressBarBg", true);
        m_ui.SetImageFillAmount("progressBar", 0f);
        m_ui.SetEnable("txtCountDown", false);

        // Input is switched on last, after every widget has its starting state.
        m_ui.SetEventEnable(true);
    }

    // ====================================================================
    //                             Private Methods
    // ====================================================================
    private void open()
    {
        // Tweens all six panels to their zero positions over 0.1 s.
        TweenPosition.Begin(m_ui.GetWidget<Transform>("DPadContent").gameObject, 0.1f, Vector2.zero);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("SkillPadContent").gameObject, 0.1f, Vector2.zero);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("HPPadContent").gameObject, 0.1f, Vector2.zero);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("ScorePadContent").gameObject, 0.1f, Vector2.zero);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("BossPadContent").gameObject, 0.1f, Vector2.zero);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("PPadContent").gameObject, 0.1f, Vector2.zero);
    }

    private void close()
    {
        // Tweens the panels back to the off-screen offsets used in onEnterScene.
        TweenPosition.Begin(m_ui.GetWidget<Transform>("DPadContent").gameObject, 0.1f, new Vector2(-400, 0f));
        TweenPosition.Begin(m_ui.GetWidget<Transform>("SkillPadContent").gameObject, 0.1f, new Vector2(0, -200f));
        TweenPosition.Begin(m_ui.GetWidget<Transform>("HPPadContent").gameObject, 0.1f, new Vector2(0, 160f));
        TweenPosition.Begin(m_ui.GetWidget<Transform>("ScorePadContent").gameObject, 0.1f, new Vector2(0, 160f));
        TweenPosition.Begin(m_ui.GetWidget<Transform>("BossPadContent").gameObject, 0.1f, new Vector2(260f, 0));
        TweenPosition.Begin(m_ui.GetWidget<Transform>("PPadContent").gameObject, 0.1f, new Vector2(0f, -160f));
    }

    private void onGamePauseResume(bool pause, bool inGameUIHide)
    {
        // A pause that does not ask to hide the HUD leaves the panels where they are.
        if (!inGameUIHide)
        {
            return;
        }

        if (pause)
        {
            close();
        }
        else
        {
            open();
        }
    }

    private void onHeroRevive()
    {
        // A revive brings the panels back, makes the skill usable at once and re-enables the input
        // that death turned off.
        open();

        m_ui.SetImageFillAmount("maskSkillCooldown", 0f);
        m_ui.SetButtonEnable("btnSkill", true);
        m_skillCooldownTimer = 0;
        m_ui.SetEventEnable(true);
    }

    private void onGameOver(int restSecond, bool showGameOverUI)
    {
        // A restSecond of 0 slides the HUD away. Any other value swaps the progress bar for the
        // countdown text; for example, 3 shows "3".
        if (restSecond == 0)
        {
            close();
        }
        else
        {
            m_ui.SetEnable("ProgressBarBg", false);
            m_ui.SetEnable("txtCountDown", true);
            m_ui.GetWidget("txtCountDown").SetValue(restSecond.ToString());
        }
    }

    private void onHeroStatusChange(eHeroStatus heroStatus, int hp, Vector2i position)
    {
        // Only death, which locks input, and hurting, which plays a sound, are handled; any other
        // status is ignored.
        switch (heroStatus)
        {
            case eHeroStatus.death:
                m_ui.SetEventEnable(false);
                break;

            case eHeroStatus.hurting:
                m_serviceAudio.PlaySoundEffect("Sound/Se/hero_hurt");
                break;
        }
    }

    private void onBossStatusChanged(bool boost, float cooldownProgress)
    {
        // A boost only plays the effect and leaves the bar as it is; otherwise the bar fill is set
        // to cooldownProgress.
        if (boost)
        {
            m_ui.GetWidget<UIAnimatorPlayer>("EffectBossBoost").PlayClip();
        }
        else
        {
            m_ui.GetWidget<Image>("BossHP").fillAmount = cooldownProgress;
        }
    }

    private void onHeroInfoChange()
    {
        // Refreshes the signal's HP value before the hearts read it.
        m_signalQueryHeroInfo.Dispatch();

        // Only slots up to the initial HP are updated. With initHP 5 and HP 3, hearts 1 to 3 are
        // on and hearts 4 and 5 are off.
        var initHpCOunt = m_modelGameContext.HERO_INFO.m_initHP;
        for (int i = 1; i <= initHpCOunt; i++)
        {
            m_ui.SetEnable("heart" + i, i <= m_signalQueryHeroInfo.HP);
        }
    }

    private void onUseSkill()
    {
        // The button is disabled and the timer is set before the dispatch. The disabled button is
        // what stops another use until onUpdate re-enables it 15 s later.
        m_ui.SetButtonEnable("btnSkill", false);
        m_skillCooldownTimer = SKILL_COOL_DOWN_TIME;
        m_signalControlHero.Dispatch(eControlHero.useSkill, eDirection.None);
    }

    private void onUseSupply()
    {
        // With no supplies left, nothing is spent or dispatched.
        if (m_modelGameContext.CURRENT_SUPPLY_COUNT <= 0)
        {
            return;
        }

        var supplyInfo = m_modelSupply.GetSupplyById(m_modelGameContext.CURRENT_SUPPLY);
        // For hp, expandLight, speedupMove and invincible, use is refused while the effect is
        // already active or HP is full, returning before the count is spent. Other types go
        // straight through.
        if (supplyInfo.m_type == eSupplyType.hp)
        {
            m_signalQueryHeroInfo.Dispatch();
            if (m_signalQueryHeroInfo.IS_MAX_HP)
            {
                return;
            }
        }
        else if (supplyInfo.m_type == eSupplyType.expandLight)
        {
            // mapCamera lives on the concrete UIInGameView, so m_view is cast to reach it.
            if ((m_view as UIInGameView).mapCamera.IN_EXPANDING)
            {
                return;
            }
        }
        else if (supplyInfo.m_type == eSupplyType.speedupMove)
        {
            m_signalQueryHeroInfo.Dispatch();
            if (m_signalQueryHeroInfo.IN_FAST_MOVING)
            {
                return;
            }
        }
        else if (supplyInfo.m_type == eSupplyType.invincible)
        {
            m_signalQueryHeroInfo.Dispatch();
            if (m_signalQueryHeroInfo.INVINCIBLE)
            {
                return;
            }
        }

        // The count drops and its label updates before the use command is dispatched.
        m_modelGameContext.CURRENT_SUPPLY_COUNT--;
        m_ui.SetValue("txtSupplyCnt", m_modelGameContext.CURRENT_SUPPLY_COUNT.ToString());

        m_signalControlHero.Dispatch(eControlHero.useSupply, eDirection.None);
    }

    private void onDistanceRefreshed(int curDistance, int maxDistance)
    {
        // The label shows maxDistance, not the current distance.
        m_ui.SetValue("txtDistance", maxDistance + "m");

        // A drop in distance triggers the hint; for example, 42 followed by 40 shows it. A
        // negative curDistance skips the hint but is still stored.
        if (0 <= curDistance && curDistance < m_curDistance)
        {
            showForwardHint();
        }
        m_curDistance = curDistance;

        // Progress is maxDistance / ((finalBlockIndex - 1) * 10), capped at 1. With
        // finalBlockIndex 11 the divisor is 100, so 50 gives 0.5 and 120 gives 1.
        float progress = (float)maxDistance / ((m_modelGameContext.LEVEL_INFO.m_finalBlockIndex - 1) * 10f);
        m_ui.SetImageFillAmount("progressBar", progress > 1 ? 1 : progress);
    }

    private void onGoldRefreshed(int count)
    {
        m_ui.SetValue("txtGold", count.ToString());
    }

    private void showForwardHint()
    {
        // Ignores requests while a blink is already running.
        if (m_showingForwardSign)
        {
            return;
        }

        StartCoroutine(showingForwardHint());
    }

    private IEnumerator showingForwardHint()
    {
        // The flag is set in the coroutine's first step, which StartCoroutine runs before
        // returning, so a request in the same frame is already blocked.
        m_showingForwardSign = true;

        var goSign = m_ui.GetWidget("hintForward").GetGameObj();

        // Blinks three times, 0.3 s on and 0.2 s off, about 1.5 s in all, and ends with the sign
        // hidden.
        for (int i = 0; i < 3; i++)
        {
            goSign.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            goSign.SetActive(false);
            yield return new WaitForSeconds(0.2f);
        }

        // Waits one more frame before a new blink is allowed.
        yield return null;

        m_showingForwardSign = false;
    }
}
