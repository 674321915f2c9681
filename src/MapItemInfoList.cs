/*
 * ScriptableObject asset holding the collection items as a list of MapItemInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapItemInfoList : ScriptableObject
{
    public List<MapItemInfo> m_itemList;
}
