/*
 * Loads the skill list from Resources and looks skills up by type. It keeps no saved state, so
 * LoadSaver is empty.
 */
using System.Collections.Generic;

public class SkillModel : ISkillModel, IBaseModel
{
    private List<SkillInfo> m_skillList;

    public void LoadData()
    {
        m_skillList = UnityEngine.Resources.Load<SkillInfoList>("Setting/SkillInfoList").m_skillList;
    }

    public void LoadSaver(SaveInfo saver)
    {
        
    }

    public SkillInfo GetSkill(eHeroSkill skillType)
    {
        // Linear scan: the first entry with a matching type wins, and null is returned when none
        // matches.
        SkillInfo skillInfo = null;
        foreach (var skill in m_skillList)
        {
            if (skill.m_skillType == skillType)
            {
                skillInfo = skill;
                break;
            }
        }
        return skillInfo;
    }
}
