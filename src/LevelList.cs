/*
 * ScriptableObject asset holding the road map's levels as LevelParam entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelList : ScriptableObject
{
    public List<LevelParam> m_levelList;
}
