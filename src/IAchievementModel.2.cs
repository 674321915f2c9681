/// <summary>
/// Scores are keyed by level index, while ILevelModel keys its data by level name.
/// </summary>
public interface IAchievementModel : IBaseModel
{
    int GetLevelScore(int levelIndex);
    void UpdateScore(int levelIndex, int score);
}
