/// <summary>
/// Supply kinds held by SupplyInfo.m_type; besides hp, they share eHeroSkill's names.
/// </summary>
public enum eSupplyType
{
    hp,
    expandLight,
    speedupMove,
    invincible,
}
