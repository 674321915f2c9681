using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Everything the player keeps between runs; SavingService writes it whole with BinaryFormatter.
/// A new save has the tutorial still to show and the first magic bag level.
/// </summary>
[Serializable]
public class SaveInfo
{
    public int gold;
    public int laurel;
    public bool mute;
    public bool tutorial = true;
    public List<string> unlockHero = new List<string>();
    public List<string> unlockLevel = new List<string>();
    /// <summary>
    /// Per level index, as LevelList orders the levels.
    /// </summary>
    public List<int> lastDiePoses = new List<int>();
    public List<int> maxDistances = new List<int>();
    public List<ObscuredString> mapItems = new List<ObscuredString>();
    /// <summary>
    /// UTC ticks of the last magic bag collect.
    /// </summary>
    public long lastCollectBagTime;
    public int bagLevel = 1;
    public bool hasAdReward;
}
