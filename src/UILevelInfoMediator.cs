/*
 * Runs a bottom panel for a level picked on the map. onEnterScene parks Content 300 units down and
 * hides Mask. onPopup shows Mask, tweens Content to zero, stores the LevelParam it was given and
 * picks one of three messages in refreshUI. The unlock button sends that stored param on
 * UnlockLevelSignal, and the panel closes through onBottomHide on a Mask tap or when
 * NewLevelUnlockSignal fires.
 */
using UnityEngine;

public class UILevelInfoMediator : BaseMediator
{
    // ====================================================================
    //                             Properties
    // ====================================================================

    [Inject]
    public IGameCtxModel m_modelGameContext { get; set; }

    [Inject]
    public ILevelModel m_modelLevel { get; set; }

    [Inject]
    public UnlockLevelSignal m_signalUnlockLevel { get; set; }

    [Inject]
    public NewLevelUnlockSignal m_signalNewLevelUnlock { get; set; }

    /// <summary>
    /// Set only in onPopup through an as-cast, so a param of another type leaves it null; refreshUI
    /// and onUnlockLevel both read it.
    /// </summary>
    private LevelParam m_levelParam;

    // ====================================================================
    //                            Public Methods
    // ====================================================================

    public override void OnRegister()
    {
        base.OnRegister();

        m_ui.SetButtonEvent("Mask", onBottomHide);
        m_ui.SetButtonEvent("btnUnlock", onUnlockLevel);

        // A successful unlock closes the panel the same way a tap on Mask does.
        m_signalNewLevelUnlock.AddListener(() =>
        {
            onBottomHide();
        });
    }

    protected override void onEnterScene()
    {
        m_ui.GetWidget<RectTransform>("Content").localPosition = new Vector2(0, -300);
        m_ui.SetEnable("Mask", false);
    }

    protected override void onPopup(object param)
    {
        m_ui.SetEnable("Mask", true);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("Content").gameObject, 0.1f, Vector3.zero);

        m_levelParam = param as LevelParam;

        refreshUI();
    }

    // ====================================================================
    //                            Private Methods
    // ====================================================================

    private void refreshUI()
    {
        // Coming-soon is checked before CanUnlock, and the unlock controls appear only in the
        // middle case; a price of 500 reads "Pay 500 coin to unlock this level."
        if (m_levelParam.m_isComingSoon)
        {
            m_ui.SetEnable("UnlockLevel", false);
            m_ui.SetValue("txtInfo", "Hey! Get away! No thoroughfare!");
        }
        else if (m_modelLevel.CanUnlock(m_levelParam.m_levelName))
        {
            m_ui.SetEnable("UnlockLevel", true);
            m_ui.SetValue("txtUnlockPrice", m_levelParam.m_price.ToString());
            m_ui.SetValue("txtInfo", "Pay " + m_levelParam.m_price + " coin to unlock this level.");
        }
        else
        {
            m_ui.SetEnable("UnlockLevel", false);
            m_ui.SetValue("txtInfo", "You need to unlock the level " + m_levelParam.m_preLevelName + " first.");
        }
    }

    /// <summary>
    /// Only dispatches the request; the panel stays open until NewLevelUnlockSignal fires.
    /// </summary>
    private void onUnlockLevel()
    {
        m_signalUnlockLevel.Dispatch(m_levelParam);
    }

}
