/*
 * Loot model contract: the full loot list and lookup of one entry by eLootType.
 */
using System.Collections.Generic;

public interface ILootModel : IBaseModel
{
    List<LootInfo> LOOT_LIST { get; }
    LootInfo GetLootInfo(eLootType type);
}
