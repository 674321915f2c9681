/// <summary>
/// Hero states, from free through hurting and dying to death, plus frozen.
/// </summary>
public enum eHeroStatus
{
    free,
    semiFree,
    hurting,
    droping,
    dying,
    death,
    frozen,
}
