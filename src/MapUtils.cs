using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds map blocks: blank ones, and the random traps and loot boxes of a generated block.
/// </summary>
public static class MapUtils
{
    /// <summary>
    /// A 10 x 11 block with every cell of its three layers empty ("").
    /// </summary>
    public static MapBlock CreateBlankBlock()
    {
        MapBlock block = ScriptableObject.CreateInstance<MapBlock>();
        block.m_width = 10;
        block.m_height = 11;

        int size = block.m_width * block.m_height;
        block.m_tiles = new string[size];
        block.m_tileDecos = new string[size];
        block.m_staticObjects = new string[size];
        for (int i = 0; i < size; ++i)
        {
            block.m_tiles[i] = "";
            block.m_tileDecos[i] = "";
            block.m_staticObjects[i] = "";
        }
        return block;
    }

    /// <summary>
    /// Puts the level's traps (a count in [m_minTrapCount, m_maxTrapCount], each picked by
    /// m_trapWeights), then loot boxes (a count in [m_minBoxCount, m_maxBoxCount], each picked by
    /// LootInfo.m_weight) into random cells whose static object is empty. A full block takes fewer.
    /// </summary>
    public static void RandomTrapAndBox(MapBlock block, int blockIndex, LevelInfo levelInfo, List<LootInfo> lootList)
    {
        List<int> emptyCells = getEmptyCells(block);

        int trapCount = Random.Range(levelInfo.m_minTrapCount, levelInfo.m_maxTrapCount + 1);
        for (int i = 0; i < trapCount && emptyCells.Count > 0; ++i)
        {
            string trap = levelInfo.m_traps[GameUtils.GetRandomIndexByWeights(levelInfo.m_trapWeights)];
            putInRandomCell(block, emptyCells, trap);
        }

        List<int> lootWeights = new List<int>();
        foreach (var loot in lootList)
        {
            lootWeights.Add(loot.m_weight);
        }

        int boxCount = Random.Range(levelInfo.m_minBoxCount, levelInfo.m_maxBoxCount + 1);
        for (int i = 0; i < boxCount && emptyCells.Count > 0; ++i)
        {
            string box = lootList[GameUtils.GetRandomIndexByWeights(lootWeights)].m_boxRes;
            putInRandomCell(block, emptyCells, box);
        }
    }

    #region Private functions

    private static List<int> getEmptyCells(MapBlock block)
    {
        List<int> cells = new List<int>();
        for (int y = 0; y < block.m_height; ++y)
        {
            for (int x = 0; x < block.m_width; ++x)
            {
                int index = y * block.m_width + x;
                if (string.IsNullOrEmpty(block.m_staticObjects[index]))
                {
                    cells.Add(index);
                }
            }
        }
        return cells;
    }

    /// <summary>
    /// Takes the chosen cell out of the list, so no cell gets two objects.
    /// </summary>
    private static void putInRandomCell(MapBlock block, List<int> emptyCells, string staticObject)
    {
        int i = Random.Range(0, emptyCells.Count);
        block.m_staticObjects[emptyCells[i]] = staticObject;
        emptyCells.RemoveAt(i);
    }

    #endregion
}
