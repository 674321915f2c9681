using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What a triggered trap tells the level: where it is, where it shoots, and the path its shot takes.
/// </summary>
public class TrapInfo
{
    public Vector2i m_position;
    public eDirection m_direction;
    public List<Vector2> m_path;

    public TrapInfo(int x, int y, eDirection dir)
    {
        m_position = new Vector2i(x, y);
        m_direction = dir;
    }
}
