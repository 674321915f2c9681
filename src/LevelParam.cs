/// <summary>
/// A level's entry on the road map: its unlock price and the level that must be unlocked before it.
/// </summary>
[System.Serializable]
public class LevelParam
{
    public string m_levelName;
    public string m_preLevelName;
    public int m_price;
    public bool m_isComingSoon;
}
