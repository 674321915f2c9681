/*
 * Holds map item definitions and tracks which items the player has unlocked. LoadData reads the
 * item list from Resources and groups the items by level name. LoadSaver takes the save's list of
 * unlocked ids and mirrors it in a HashSet for quick lookup. UnlockItem writes to both the set and
 * the list, and the list belongs to the SaveInfo object, so the change lands in the save data
 * itself. Both loaders must run before any query method.
 */
using System;
using System.Collections.Generic;

public class MapItemModel : IMapItemModel, IBaseModel
{
    private List<MapItemInfo> m_mapItemList;
    private Dictionary<string, List<MapItemInfo>> m_itemInLevel;
    private List<CodeStage.AntiCheat.ObscuredTypes.ObscuredString> m_unlockedItemList;
    private HashSet<string> m_unlockedItems;
    
    public void LoadData()
    {
        m_mapItemList = UnityEngine.Resources.Load<MapItemInfoList>("Setting/MapItemInfoList").m_itemList;
        m_itemInLevel = new Dictionary<string, List<MapItemInfo>>();
        foreach (var item in m_mapItemList)
        {
            if(!m_itemInLevel.ContainsKey(item.level))
            {
                m_itemInLevel.Add(item.level, new List<MapItemInfo>());
            }
            m_itemInLevel[item.level].Add(item);
        }
    }

    public void LoadSaver(SaveInfo saver)
    {
        m_unlockedItemList = saver.mapItems;
        m_unlockedItems = new HashSet<string>();
        foreach(var item in m_unlockedItemList)
        {
            // Each ObscuredString converts implicitly to a plain string; duplicate ids in the save
            // collapse into a single set entry.
            m_unlockedItems.Add(item);
        }
    }

    public bool IsLevelCollectDone(string levelName)
    {
        var items = GetMapItemsByLevel(levelName);
        // A level with no items has nothing left to collect.
        if (items == null)
        {
            return true;
        }
        foreach(var item in items)
        {
            if(!IsItemUnlock(item.id))
            {
                return false;
            }
        }
        return true;
    }

    public MapItemInfo GetMapItemById(string id)
    {
        // Linear scan in list order, returning the first item whose id matches, or null when no
        // item has that id.
        foreach(var item in m_mapItemList)
        {
            if(item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    public List<MapItemInfo> GetMapItemsByLevel(string levelName)
    {
        if (m_itemInLevel.ContainsKey(levelName))
        {
            // Returns the stored list itself rather than a copy.
            return m_itemInLevel[levelName];
        }
        else
        {
            return null;
        }
    }

    public bool IsItemUnlock(string id)
    {
        return m_unlockedItems.Contains(id);
    }

    public void UnlockItem(string id)
    {
        if(!m_unlockedItems.Contains(id))
        {
            m_unlockedItems.Add(id);
            m_unlockedItemList.Add(id);
        }
    }
}
