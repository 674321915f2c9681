/*
 * A ScriptableObject asset holding the list of HeroInfo entries, with no logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroInfoList : ScriptableObject
{
    public List<HeroInfo> m_heroList;
}
