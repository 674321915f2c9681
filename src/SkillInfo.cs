/*
 * Serializable hero skill record: its kind, shown name, description, icon and m_param.
 */
using UnityEngine;

[System.Serializable]
public class SkillInfo
{
    public eHeroSkill m_skillType;
    public string m_skillName;
    public string m_skillDesc;
    public Sprite m_skillIcon;
    public int m_param;
}
