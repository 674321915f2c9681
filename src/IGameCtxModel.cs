/*
 * Contract for the shared game context. It covers the current and previous scene, the panel list
 * for each scene, and settable run state such as the selected hero, level, supply, income,
 * distance, collected items and scene object references.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IGameCtxModel : IBaseModel
{
    eScene CURRENT_SCENE { get; set; }

    eScene LAST_SCENE { get; set; }

    List<eUI> GetSceneUIs(eScene scene);

    bool IN_LOADING { get; set; }

    bool REVIVED { get; set; }

    string CURRENT_LEVEL { get; set; }

    string CURRENT_HERO { get; set; }

    string CURRENT_SUPPLY { get; set; }

    int INIT_SUPPLY_COUNT { get; set; }

    int CURRENT_SUPPLY_COUNT { get; set; }

    LevelInfo LEVEL_INFO { get; set; }

    HeroInfo HERO_INFO { get; set; }

    Map MAP { get; set; }

    MapCamera MAP_CAMERA { get; set; }

    Hero HERO { get; set; }

    int LEVEL_INCOME { get; set; }

    int LEVEL_DISTANCE { get; set; }

    HashSet<string> LEVEL_COLLECTED_ITEMS { get; set; }

    bool LAST_NEW_RECORD { get; set; }
}
