/*
 * Serves the level list from the LevelList asset and tracks unlocked level names. It also reads
 * and writes each level's best distance and tomb position in save lists indexed by the level's
 * position in the asset. LoadData builds the name-to-index map and must run before LoadSaver,
 * which needs the level count to pad those lists. Level detail assets are loaded on first request
 * and then cached by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelModel : ILevelModel
{
    private List<LevelParam> m_levelList;
    private HashSet<string> m_unlockedLevels;
    private SaveInfo m_saver;
    private Dictionary<string, int> m_levelName2Index;
    private Dictionary<string, LevelInfo> m_levelInfoCache;

    public void LoadData()
    {
        m_levelList = Resources.Load<LevelList>("Setting/LevelList").m_levelList;
        m_levelName2Index = new Dictionary<string, int>();

        for (int i = 0; i < m_levelList.Count; i++)
        {
            // Indexer assignment means a repeated level name keeps its later index instead of
            // throwing.
            m_levelName2Index[m_levelList[i].m_levelName] = i;
        }

        m_levelInfoCache = new Dictionary<string, LevelInfo>();
    }

    public void LoadSaver(SaveInfo saver)
    {
        m_saver = saver;

        // Set copy of the saved unlock names gives fast IsUnlock checks; UnlockLevel updates both
        // the set and the save.
        m_unlockedLevels = new HashSet<string>();
        foreach (string levelName in saver.unlockLevel)
        {
            m_unlockedLevels.Add(levelName);
        }

        // Pads the save lists with zeros so every level index is valid. For example, 3 saved
        // entries and 5 levels adds two zeros; a longer list is left as is.
        for (int i = m_saver.lastDiePoses.Count; i < m_levelList.Count; i ++)
        {
            m_saver.lastDiePoses.Add(0);
        }

        for (int i = m_saver.maxDistances.Count; i < m_levelList.Count; i++)
        {
            m_saver.maxDistances.Add(0);
        }
    }

    public bool IsUnlock(string levelName)
    {
        return m_unlockedLevels.Contains(levelName);
    }

    public bool CanUnlock(string levelName)
    {
        // Stops at the first level with a matching name. It returns true when that level has no
        // prerequisite, otherwise whether the prerequisite is unlocked. An unknown name gives
        // false.
        foreach(LevelParam param in m_levelList)
        {
            if (param.m_levelName == levelName)
            {
                if (string.IsNullOrEmpty(param.m_preLevelName))
                {
                    return true;
                }
                else
                {
                    return IsUnlock(param.m_preLevelName);
                }
            }
        }
        return false;
    }

    public void UnlockLevel(string levelName)
    {
        m_saver.unlockLevel.Add(levelName);
        m_unlockedLevels.Add(levelName);
    }

    public List<LevelParam> ALL_LEVELS
    {
        get
        {
            return m_levelList;
        }
    }

    public string GetLevelNameByIndex(int index)
    {
        return m_levelList[index].m_levelName;
    }

    public int GetMaxDistance(string levelName)
    {
        // An unknown level name throws KeyNotFoundException from the index map; the same holds for
        // the three methods below.
        return m_saver.maxDistances[m_levelName2Index[levelName]];
    }

    public void SetMaxDistance(string levelName, int distance)
    {
        m_saver.maxDistances[m_levelName2Index[levelName]] = distance;
    }

    public int GetTombPosition(string levelName)
    {
        return m_saver.lastDiePoses[m_levelName2Index[levelName]];
    }

    public void SetTombPosition(string levelName, int pos)
    {
        m_saver.lastDiePoses[m_levelName2Index[levelName]] = pos;
    }

    public LevelInfo GetLevelInfo(string levelName)
    {
        LevelInfo info = null;
        // Resources.Load returns null for a missing asset, and that null is cached too, so the
        // load is not retried.
        if (m_levelInfoCache.ContainsKey(levelName))
        {
            info = m_levelInfoCache[levelName];
        }
        else
        {
            info = Resources.Load<LevelInfo>("Setting/" + levelName);
            m_levelInfoCache[levelName] = info;
        }
        return info;
    }

    /// <summary>
    /// Bonus by 100-unit bands: distance 250 → index 2 → 80. Distance 1300 or more gets the last
    /// band's bonus, and below 0 the first's.
    /// </summary>
    public int GetTombBonus(int distance)
    {
        int tombIndex = Mathf.Clamp(distance / 100, 0, 12);
        return new int[13] { 5, 20, 80, 150, 300, 600, 1200, 2400, 3600, 4800, 6000, 9000, 10000 }[tombIndex];
    }
}
