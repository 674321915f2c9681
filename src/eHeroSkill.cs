/// <summary>
/// Hero skill kinds; SkillInfo.m_skillType holds one of them.
/// </summary>
public enum eHeroSkill
{
    expandLight,
    speedupMove,
    invincible,
}
