using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One level's settings: the blocks the map is built from and what MapUtils.RandomTrapAndBox puts in
/// them.
/// </summary>
public class LevelInfo : ScriptableObject
{
    public MapBlock m_startBlock;
    public MapBlock m_finalBlock;
    public int m_finalBlockIndex;
    /// <summary>
    /// Blocks between the start and the final one, picked by the weight at the same index.
    /// </summary>
    public List<MapBlock> m_usedMapBlocks;
    public List<int> m_blockWeights;
    public List<string> m_fillItems;
    public BossInfo bossInfo;
    public List<Sprite> m_inGameHelp;
    /// <summary>
    /// Map/StaticObject prefab names, picked by the weight at the same index.
    /// </summary>
    public List<string> m_traps;
    public List<int> m_trapWeights;
    public int m_minTrapCount;
    public int m_maxTrapCount;
    public int m_minBoxCount;
    public int m_maxBoxCount;
}
