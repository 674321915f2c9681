/*
 * Runs the map screen. On scene entry and after each NewLevelUnlockSignal, refreshMapEntrys sets
 * every level's button to coming soon, unlocked or locked and binds its click to selectMap. An
 * unlocked level becomes CURRENT_LEVEL and opens the Store popup, while coming-soon and locked
 * levels open LevelInfo with their LevelParam. The home button switches to the Tavern scene.
 */
using UnityEngine;

public class UIMapMediator : BaseMediator
{
    [Inject]
    public IGameCtxModel m_modelGameContext { get; set; }

    [Inject]
    public ILevelModel m_modelLevel { get; set; }

    [Inject]
    public NewLevelUnlockSignal m_signalNewLevelUnlock { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();

        m_ui.SetButtonEvent("btnHome", onHome);
        m_signalNewLevelUnlock.AddListener(onNewLevelUnlocked);
    }

    public override void OnRemove()
    {
        base.OnRemove();
        m_signalNewLevelUnlock.RemoveListener(onNewLevelUnlocked);
    }

    protected override void onEnterScene()
    {
        refreshMapEntrys();
    }

    private void refreshMapEntrys()
    {
        foreach (var level in m_modelLevel.ALL_LEVELS)
        {
            // Each button widget is found by the name "btn" plus the level name, so a level
            // without a matching widget name gets no entry.
            var entry = m_ui.GetWidget<ItemMapEntry>("btn" + level.m_levelName);
            if (level.m_isComingSoon)
            {
                entry.SetComingSoon();
            }
            else
            {
                if (m_modelLevel.IsUnlock(level.m_levelName))
                {
                    entry.SetUnlocked();
                }
                else
                {
                    entry.SetLocked();
                }
            }

            // The foreach variable is fresh on each pass, so each button's lambda keeps its own
            // level.
            m_ui.SetButtonEvent("btn" + level.m_levelName, () =>
            {
                selectMap(level);
            });
        }
    }

    private void onHome()
    {
        m_signalSwitchScene.Dispatch(eScene.Tavern);
    }

    private void selectMap(LevelParam levelParam)
    {
        if (levelParam.m_isComingSoon)
        {
            m_signalPopupUI.Dispatch(eUI.LevelInfo, levelParam);
        }
        else
        {
            if (m_modelLevel.IsUnlock(levelParam.m_levelName))
            {
                // The chosen level is stored before the Store popup opens.
                m_modelGameContext.CURRENT_LEVEL = levelParam.m_levelName;
                m_signalPopupUI.Dispatch(eUI.Store, null);
            }
            else
            {
                m_signalPopupUI.Dispatch(eUI.LevelInfo, levelParam);
            }
        }
    }

    private void onNewLevelUnlocked()
    {
        refreshMapEntrys();
    }


}
