/// <summary>
/// A kind of loot box: m_weight picks the box, the other weights pick what it gives.
/// </summary>
[System.Serializable]
public class LootInfo
{
    public eLootType type;
    public int m_weight;
    /// <summary>
    /// Map/StaticObject prefab name of the box.
    /// </summary>
    public string m_boxRes;
    public int coinWeight;
    public int heartWeight;
    public int collectionWeight;
    public int coinCount;
    public int heartCount;
}
