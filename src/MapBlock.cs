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
        block.m_tiles = copyLayer(m_tiles);
        block.m_tileDecos = copyLayer(m_tileDecos);
        block.m_staticObjects = copyLayer(m_staticObjects);
        block.m_needRandomTrap = m_needRandomTrap;
        return block;
    }

    private static string[] copyLayer(string[] layer)
    {
        return layer == null ? null : (string[])layer.Clone();
    }
}
