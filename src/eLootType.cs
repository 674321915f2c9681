/// <summary>
/// Loot box kinds, common or rare; LootInfo.type holds one of them.
/// </summary>
public enum eLootType
{
    common,
    rare,
}
