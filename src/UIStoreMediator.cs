/*
 * Drives the supply store popup. On popup it slides its panels in and hides the HUD's top-right
 * widget, and on close it reverses both. Turning on a supply toggle selects that supply with a
 * count of one. The plus and minus buttons move the count within the store maximum and the
 * player's gold. Starting the level writes the chosen supply and count into the game context, then
 * dispatches the enter-level signal.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStoreMediator : BaseMediator
{
    /// <summary>
    /// Number of supply widgets addressed, named itemSupply1 to itemSupply6; supplies past this
    /// count get no widget.
    /// </summary>
    private const int MAX_ITEM_COUNT = 6;

    /// <summary>
    /// Set once the supply widgets are bound, so later popups reuse them instead of binding the
    /// handlers again.
    /// </summary>
    private bool m_init;
    /// <summary>
    /// Chosen quantity; it stays 0 until a supply is selected and the player can afford at least
    /// one.
    /// </summary>
    private int m_count;
    private SupplyInfo m_curSupply;

    [Inject]
    public IStoreModel m_modelStore { get; set; }

    [Inject]
    public IPlayerModel m_modelPlayer { get; set; }

    [Inject]
    public IGameCtxModel m_modelGameCtx { get; set; }

    [Inject]
    public ShowNotifySignal m_signalShowNotify { get; set; }
    
    [Inject]
    public EnterLevelSignal m_signalEnterLevel { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();

        m_ui.SetButtonEvent("btnClose", onClose);
        m_ui.SetButtonEvent("btnStart", onStartLevel);
        m_ui.SetButtonEvent("btnMinus", onMinusCount);
        m_ui.SetButtonEvent("btnPlus", onAddCount);
    }

    protected override void onEnterScene()
    {
        // Entering the scene puts every panel at its hidden position without tweening, the same
        // targets that onClose animates to.
        gameObject.SetActive(true);
        m_ui.SetEnable("Mask", false);

        RectTransform itemPad = m_ui.GetWidget<RectTransform>("ItemPad");
        itemPad.localPosition = new Vector2(itemPad.localPosition.x, 375);
        RectTransform boothPad = m_ui.GetWidget<RectTransform>("BoothPad");
        boothPad.localPosition = new Vector2(0, -200);
        RectTransform manPad = m_ui.GetWidget<RectTransform>("BusinessMan");
        manPad.localPosition = new Vector2(700, manPad.localPosition.y);
        RectTransform costPad = m_ui.GetWidget<RectTransform>("CostPad");
        costPad.localPosition = new Vector2(costPad.localPosition.x, 130);
    }

    protected void onClose()
    {
        m_ui.SetEnable("Mask", false);

        RectTransform itemPad = m_ui.GetWidget<RectTransform>("ItemPad");
        // Each tween lasts 0.1 s; the axis not given keeps the widget's current value.
        TweenPosition.Begin(itemPad.gameObject, 0.1f, new Vector2(itemPad.localPosition.x, 375));
        RectTransform boothPad = m_ui.GetWidget<RectTransform>("BoothPad");
        TweenPosition.Begin(boothPad.gameObject, 0.1f, new Vector2(0, -200));
        RectTransform manPad = m_ui.GetWidget<RectTransform>("BusinessMan");
        TweenPosition.Begin(m_ui.GetWidget<RectTransform>("BusinessMan").gameObject, 0.1f, new Vector2(700, manPad.localPosition.y));
        RectTransform costPad = m_ui.GetWidget<RectTransform>("CostPad");
        TweenPosition.Begin(m_ui.GetWidget<RectTransform>("CostPad").gameObject, 0.1f, new Vector2(costPad.localPosition.x, 130));
        
        // Shows the HUD's top-right widget again, which onPopup hides.
        m_signalGetWidget.Dispatch(eUI.Hud, "RightTop");
        m_signalGetWidget.WIDGET.SetEnable(true);
    }

    protected override void onPopup(object param)
    {
        // initUI runs first, so the supply widgets are enabled and bound before resetUI clears the
        // selection. Each popup then starts with no supply and a count of 0.
        initUI();
        resetUI();
        
        m_ui.SetEnable("Mask", true);

        RectTransform itemPad = m_ui.GetWidget<RectTransform>("ItemPad");
        TweenPosition.Begin(itemPad.gameObject, 0.1f, new Vector2(itemPad.localPosition.x, -375));
        RectTransform boothPad = m_ui.GetWidget<RectTransform>("BoothPad");
        TweenPosition.Begin(boothPad.gameObject, 0.1f, Vector2.zero);
        RectTransform manPad = m_ui.GetWidget<RectTransform>("BusinessMan");
        TweenPosition.Begin(m_ui.GetWidget<RectTransform>("BusinessMan").gameObject, 0.1f, new Vector2(-56, manPad.localPosition.y));
        RectTransform costPad = m_ui.GetWidget<RectTransform>("CostPad");
        TweenPosition.Begin(m_ui.GetWidget<RectTransform>("CostPad").gameObject, 0.1f, new Vector2(costPad.localPosition.x, -60));

        m_signalGetWidget.Dispatch(eUI.Hud, "RightTop");
        m_signalGetWidget.WIDGET.SetEnable(false);
    }

    private void resetUI()
    {
        m_count = 0;
        m_curSupply = null;

        m_ui.SetEnable("txtHint", true);
        m_ui.SetEnable("groupAdjust", false);
        m_ui.SetValue("txtCurGold", m_modelPlayer.GetGold().ToString());
        m_ui.SetValue("txtCost", "");

        // With all toggles off, no supply is selected, matching m_curSupply being null.
        m_ui.GetWidget<ToggleGroup>("ItemPad").SetAllTogglesOff();
    }

    private void initUI()
    {
        if (m_init)
        {
            return;
        }

        int itemCount = m_modelStore.SUPPLY_INFO_LIST.Count;
        // Widget names are 1-based while the supply list is 0-based. For example, i = 0 is
        // itemSupply1 showing SUPPLY_INFO_LIST[0]; slots past the list are hidden.
        for (int i=0; i < MAX_ITEM_COUNT; i++)
        {
            if (i < itemCount)
            {
                m_ui.SetEnable("itemSupply" + (i+1), true);
                m_ui.GetWidget<ItemSupply>("itemSupply" + (i+1)).SetSupply(m_modelStore.SUPPLY_INFO_LIST[i]);
                m_ui.GetWidget("itemSupply" + (i + 1)).SetToggleChangeEvent(onSelectChange);
            }
            else
            {
                m_ui.SetEnable("itemSupply" + (i + 1), false);
            }
        }

        m_init = true;
    }

    private void onSelectChange(bool toggled)
    {
        // Only a toggle turning on is handled; events with false are ignored.
        if (toggled)
        {
            m_ui.SetEnable("txtHint", false);
            m_ui.SetEnable("groupAdjust", true);

            // The event carries only the new state, so the selected supply is found by scanning
            // the toggles; the first one that is on wins.
            for (int i = 0; i < MAX_ITEM_COUNT; i++)
            {
                Toggle toggle = m_ui.GetWidget<Toggle>("itemSupply" + (i+1));
                if (toggle.isOn)
                {
                    m_curSupply = m_modelStore.SUPPLY_INFO_LIST[i];
                    break;
                }
            }

            // The count resets first, so the gold check in refreshCount(1) decides whether it
            // becomes 1 or stays 0.
            m_count = 0;
            refreshCount(1);
        }
    }

    private void onAddCount()
    {
        if (m_count < m_modelStore.MAX_SUPPLY_COUNT)
        {
            refreshCount(m_count + 1);
        }
        else
        {
            m_signalShowNotify.Dispatch("MAX");
        }
    }

    private void onMinusCount()
    {
        // Decreasing needs no gold check and stops at 0.
        if (m_count > 0)
        {
            refreshCount(m_count - 1);
        }
    }

    private void onStartLevel()
    {
        // m_curSupply is read only when the count is positive. Starting with nothing chosen (count
        // 0, supply null) therefore clears the supply choice instead.
        if (m_count > 0)
        {
            m_modelGameCtx.CURRENT_SUPPLY = m_curSupply.m_id;
            m_modelGameCtx.INIT_SUPPLY_COUNT = m_count;
        }
        else
        {
            m_modelGameCtx.CURRENT_SUPPLY = "";
            m_modelGameCtx.INIT_SUPPLY_COUNT = 0;
        }

        m_signalEnterLevel.Dispatch();
    }

    private void refreshCount(int count)
    {
        // Accepts the new count only if its total price fits the player's gold. For example, with
        // a price of 30 and 100 gold, 3 is allowed but 4 is refused and 3 is kept. The text then
        // shows the kept count.
        int cost = count * m_curSupply.m_price;
        if (m_modelPlayer.GetGold() >= cost)
        {
            m_count = count;
        }
        else
        {
            m_signalShowNotify.Dispatch("NO MORE GOLD");
        }
        m_ui.SetValue("txtSupplyCount", m_count + "/" + m_modelStore.MAX_SUPPLY_COUNT);

        // Cost is recomputed from m_count, not from the requested count, so a refused change keeps
        // showing the previous cost. A zero cost shows empty text.
        int totalCost = m_count * m_curSupply.m_price;
        if (totalCost > 0)
        {
            m_ui.SetValue("txtCost", "-" + totalCost);
        }
        else
        {
            m_ui.SetValue("txtCost", "");
        }
    }
}
