/// <summary>
/// Ways the hero is controlled: moving, using a skill, using a supply.
/// </summary>
public enum eControlHero
{
    move,
    useSkill,
    useSupply,
}
