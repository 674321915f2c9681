/*
 * ScriptableObject asset holding a list of SkillInfo hero skill records.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillInfoList : ScriptableObject
{
    public List<SkillInfo> m_skillList;
}
