using UnityEngine;

[System.Serializable]
public class SupplyInfo
{
    public string m_id;
    public string m_name;
    public int m_price;
    public eSupplyType m_type;
    /// <summary>
    /// HP healed, or how long the supply's effect lasts in seconds.
    /// </summary>
    public int m_param;
    public Sprite m_icon;
}
