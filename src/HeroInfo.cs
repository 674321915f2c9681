using UnityEngine;

[System.Serializable]
public class HeroInfo
{
    public string m_heroId;
    public string m_heroName;
    public int m_hirePrice;
    public int m_initHP;
    public eHeroSkill m_skill;
    public Sprite m_imgProfile;
    /// <summary>
    /// Prefab path of the hero in the level, e.g. "Hero/hero01".
    /// </summary>
    public string m_characterRes;
    public string m_dieSound;
    public string m_gameOverAnim;
}
