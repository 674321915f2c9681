using UnityEngine;

/// <summary>
/// A magic bag level: it fills up to m_coinCount coins in m_time seconds.
/// </summary>
[System.Serializable]
public class MagicBagInfo
{
    public int m_level;
    public string m_name;
    public int m_coinCount;
    public float m_time;
    public Sprite m_hdProfile;
    public Sprite m_empty;
    public Sprite m_emptyGlow;
    public Sprite m_half;
    public Sprite m_halfGlow;
    public Sprite m_full;
    public Sprite m_fullGlow;
}
