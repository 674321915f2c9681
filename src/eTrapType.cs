/// <summary>
/// Trap kinds: Arrow, OctWaterBullet and Bat, in that declared order.
/// </summary>
public enum eTrapType
{
    Arrow,
    OctWaterBullet,
    Bat,
}
