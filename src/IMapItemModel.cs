using System.Collections.Generic;

/// <summary>
/// Collection items per level and which of them the player has found.
/// </summary>
public interface IMapItemModel : IBaseModel
{
    bool IsLevelCollectDone(string levelName);

    MapItemInfo GetMapItemById(string id);

    /// <summary>
    /// Null when the level has no items.
    /// </summary>
    List<MapItemInfo> GetMapItemsByLevel(string levelName);

    bool IsItemUnlock(string id);

    void UnlockItem(string id);
}
