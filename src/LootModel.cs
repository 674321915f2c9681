/*
 * Loads loot definitions from the LootInfoList asset and indexes them by loot type, exposing both
 * the ordered list and a lookup by type.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootModel : ILootModel
{
    private List<LootInfo> m_lootList;
    private Dictionary<eLootType, LootInfo> m_lootDic;

    public void LoadData()
    {
        m_lootList = Resources.Load<LootInfoList>("Setting/LootInfoList").m_lootList;
        m_lootDic = new Dictionary<eLootType, LootInfo>();
        foreach (LootInfo info in m_lootList)
        {
            // Each loot type must appear once; a repeated type makes Add throw, and GetLootInfo
            // throws for a type not in the asset.
            m_lootDic.Add(info.type, info);
        }
    }

    public void LoadSaver(SaveInfo saver)
    {
    }

    public List<LootInfo> LOOT_LIST
    {
        get
        {
            return m_lootList;
        }
    }

    public LootInfo GetLootInfo(eLootType type)
    {
        return m_lootDic[type];
    }
}
