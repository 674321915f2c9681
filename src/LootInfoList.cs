/*
 * ScriptableObject asset holding a list of LootInfo loot box kinds.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootInfoList : ScriptableObject
{
    public List<LootInfo> m_lootList;
}
