/*
 * Level model contract: the level list, unlock state, and each level's best distance and tomb
 * position, keyed by level name.
 */
using System.Collections.Generic;

public interface ILevelModel : IBaseModel
{
    List<LevelParam> ALL_LEVELS { get; }
    bool IsUnlock (string levelName);
    bool CanUnlock(string levelName);
    void UnlockLevel (string levelName);

    string GetLevelNameByIndex(int index);
    int GetMaxDistance (string levelName);
    void SetMaxDistance (string levelName, int distance);
    int GetTombPosition(string levelName);
    void SetTombPosition(string levelName, int pos);
    /// <summary>
    /// Takes a distance rather than a level name.
    /// </summary>
    int GetTombBonus(int distance);
    LevelInfo GetLevelInfo (string levelName);
}
