/*
 * Models a bag that fills with coins over time. The save data holds the bag level and the UTC
 * ticks of the last collection, and Refresh turns the elapsed time into a coin count capped at the
 * level's capacity. LoadSaver and MakeCollected both call Refresh; other callers must call it
 * again to see time pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicBagModel : IMagicBagModel
{
    private List<MagicBagInfo> m_magicBagInfoList;
    private Dictionary<int, MagicBagInfo> m_magicBagInfoDic;
    private SaveInfo m_saver;
    private int m_curCoinCount;

    public void LoadData()
    {
        m_magicBagInfoList = Resources.Load<MagicBagInfoList>("Setting/MagicBagInfoList").m_magicBagList;
        m_magicBagInfoDic = new Dictionary<int, MagicBagInfo>();
        foreach(MagicBagInfo info in m_magicBagInfoList)
        {
            m_magicBagInfoDic.Add(info.m_level, info);
        }
    }

    public void LoadSaver(SaveInfo saver)
    {
        m_saver = saver;
        Refresh();
    }

    public void Refresh()
    {
        // Stored ticks are read as UTC to match UtcNow on the next line.
        System.DateTime lastCollectTime = new System.DateTime(m_saver.lastCollectBagTime, System.DateTimeKind.Utc);
        System.DateTime curTime = System.DateTime.UtcNow;
        MagicBagInfo info = GetBagInfo();
        // Gives the fill fraction. For example, 1800 s elapsed with an m_time of 3600 gives 0.5,
        // and an m_coinCount of 40 then yields 20 coins. Beyond the full time the fraction is held
        // at 1.
        float percent = (float)curTime.Subtract(lastCollectTime).TotalSeconds / info.m_time;
        if (percent > 1)
        {
            percent = 1;
        }
        m_curCoinCount = Mathf.RoundToInt(info.m_coinCount * percent);
    }

    public int COIN_COUNT
    { 
        get
        {
            return m_curCoinCount;
        }
    }

    public float FILL_PERCENT
    {
        get
        {
            return (float)m_curCoinCount / (float)GetBagInfo().m_coinCount;
        }
    }

    public bool IS_FULL
    {
        get
        {
            return (m_curCoinCount >= GetBagInfo().m_coinCount);
        }
    }

    public void MakeCollected()
    {
        // Restarts the fill from now, so the Refresh that follows gives 0 coins.
        m_saver.lastCollectBagTime = System.DateTime.UtcNow.Ticks;
        Refresh();
    }

    public MagicBagInfo GetBagInfo()
    {
        return m_magicBagInfoDic[m_saver.bagLevel];
    }
}
