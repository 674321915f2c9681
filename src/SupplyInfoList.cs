/*
 * ScriptableObject asset listing SupplyInfo store supplies, with an int m_maxSupplyCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class SupplyInfoList : ScriptableObject
{
    public List<SupplyInfo> m_supplyList;
    public int m_maxSupplyCount;
}
