/// <summary>
/// Hero skill settings by skill type.
/// </summary>
public interface ISkillModel : IBaseModel
{
    SkillInfo GetSkill(eHeroSkill skillType);
}
