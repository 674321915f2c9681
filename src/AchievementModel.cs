/*
 * Holds no state: both load calls and UpdateScore do nothing, and GetLevelScore returns 0 for
 * every level.
 */
using UnityEngine;

public class AchievementModel : IAchievementModel
{
    public void LoadData()
    {
    }

    public void LoadSaver(SaveInfo saver)
    {
    }

    public int GetLevelScore(int levelIndex)
    {
        return 0;
    }

    public void UpdateScore(int levelIndex, int score)
    {
    }
}
