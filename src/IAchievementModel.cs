using UnityEngine;

/// <summary>
/// Best score per level, keyed by level index, while ILevelModel keys its data by level name.
/// </summary>
public interface IAchievementModel : IBaseModel
{
    int GetLevelScore(int levelIndex);

    void UpdateScore(int levelIndex, int score);
}
