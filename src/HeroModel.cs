/*
 * Serves the hero definitions loaded from the HeroInfoList asset, and reads or records unlocked
 * hero ids in the shared save object. LoadData must run before any lookup, and LoadSaver before
 * the unlock queries.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroModel : IHeroModel
{
    private List<HeroInfo> m_heroList;
    private SaveInfo m_saver;

    public void LoadData() 
    {
        m_heroList = Resources.Load<HeroInfoList>("Setting/HeroInfoList").m_heroList;
    }

    public void LoadSaver(SaveInfo saver) 
    {
        m_saver = saver;
    }

    public List<HeroInfo> HERO_LIST { get { return m_heroList; } }

	public HeroInfo GetHeroById(string id)
    {
        // Linear scan that returns the first hero whose id matches, or null when none does.
        HeroInfo result = null;
        foreach(HeroInfo info in m_heroList)
        {
            if (id == info.m_heroId)
            {
                result = info;
                break;
            }
        }
        return result;
    }

    public bool IsHeroUnlocked(string id)
    {
        // Unlock state is read from the save data each time; nothing is cached here.
        return m_saver.unlockHero.Contains(id);
    }

    public void UnlockHero(string id)
    {
        m_saver.unlockHero.Add(id);
    }
}
