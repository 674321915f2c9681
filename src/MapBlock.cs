using UnityEngine;

/// <summary>
/// A block of the map, m_width columns by m_height rows. The three layers hold prefab names, row-major:
/// cell (x, y) is at y * m_width + x; an empty cell is "" or null.
/// </summary>
public class MapBlock : ScriptableObject
{
    public string m_name;
    public int m_width = 10;
    public int m_height = 11;
    public string[] m_tiles;
    public string[] m_tileDecos;
    public string[] m_staticObjects;
    public bool m_needRandomTrap;

    /// <summary>
    /// A new block with copies of the layers, so that placing traps in it leaves the asset alone.
    /// </summary>
    public MapBlock Clone()
    {
        MapBlock block = CreateInstance<MapBlock>();
        block.name = name;
        block.m_name = m_name;
        block.m_width = m_width;
        block.m_height = m_height;
        block.m_tiles = (string[])m_tiles.Clone();
        block.m_tileDecos = (string[])m_tileDecos.Clone();
        block.m_staticObjects = (string[])m_staticObjects.Clone();
        block.m_needRandomTrap = m_needRandomTrap;
        return block;
    }
}
