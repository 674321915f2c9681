/*
 * Holds shared run state as plain settable properties: the active and previous scene, the chosen
 * level, hero and supply, and references to in-scene objects. LoadData builds the fixed table of
 * which UI panels belong to each scene, and GetSceneUIs must not be called before it. Only
 * CURRENT_HERO has a side effect: each assignment dispatches the hero-select signal.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCtxModel : IGameCtxModel
{
    private eScene m_curScene;
    private Dictionary<eScene, List<eUI>> m_sceneUIs;
    private string m_levelName;
    /// <summary>
    /// CURRENT_HERO returns this id until a hero is assigned.
    /// </summary>
    private string m_selectedHero = "hero01";

    [Inject]
    public HeroSelectChangeSignal m_signalHeroSelectChange { get; set; }

    public void LoadData()
    {
        // Each scene maps to the panels it owns; eUI.Ad and eUI.Hud are listed under both Tavern
        // and RoadMap.
        m_sceneUIs = new Dictionary<eScene, List<eUI>>
        {
            { eScene.Title, new List<eUI> { eUI.Title }  },
            { eScene.Tavern, new List<eUI> { eUI.Tavern, eUI.HeroInfo, eUI.Achievement, eUI.Collect, eUI.MagicBag, eUI.Credits, eUI.Ad, eUI.Hud, eUI.Tutorial, eUI.CloseGame} },
            { eScene.InGame, new List<eUI> { eUI.LevelCtrl, eUI.InGame, eUI.GameStart, eUI.GameOver, eUI.GamePause, eUI.GameExit, eUI.InGameHelp} },
            { eScene.Iap, new List<eUI> { eUI.IapStore, } },
            { eScene.RoadMap, new List<eUI> { eUI.Map, eUI.Store, eUI.Ad, eUI.Hud, eUI.LevelInfo} }
        };
    }

    /// <summary>
    /// Nothing in this context is read from or written to the save object.
    /// </summary>
    public void LoadSaver(SaveInfo saver)
    {
    }

    public eScene CURRENT_SCENE { get { return m_curScene; } set { m_curScene = value; } }

    public eScene LAST_SCENE { get; set; }

    public List<eUI> GetSceneUIs(eScene scene)
    {
        // A scene missing from the table throws KeyNotFoundException. The stored list itself is
        // returned, so a caller that changes it changes the table.
        return m_sceneUIs[scene];
    }

    public bool IN_LOADING { get; set; }

    public bool REVIVED { get; set; }

    public string CURRENT_LEVEL { get; set; }

    /// <summary>
    /// Dispatches on every assignment, even when the new id equals the old one.
    /// </summary>
    public string CURRENT_HERO { get { return m_selectedHero;  } set { m_selectedHero = value; m_signalHeroSelectChange.Dispatch(); } }

    public string CURRENT_SUPPLY { get; set; }

    public int INIT_SUPPLY_COUNT { get; set; }

    public int CURRENT_SUPPLY_COUNT { get; set; }

    public LevelInfo LEVEL_INFO { get; set; }

    public HeroInfo HERO_INFO { get; set; }

    public Map MAP { get; set; }

    public MapCamera MAP_CAMERA { get; set; }

    public Hero HERO { get; set; }

    public int LEVEL_INCOME { get; set; }

    public int LEVEL_DISTANCE { get; set; }

    public HashSet<string> LEVEL_COLLECTED_ITEMS { get; set; }

    public bool LAST_NEW_RECORD { get; set; }
}
