/*
 * Base for map objects fixed to one integer cell. SetPosition stores the global cell that X and Y
 * report. m_obstacle makes MapBlockInst.IsBlock treat the cell as blocked, and m_onGround selects
 * the ground display order there. onTend is an empty hook for subclasses.
 */
using UnityEngine;

public class StaticObject : BaseMapObject
{
    public bool m_onGround;
    public bool m_selfDepth;
    public bool m_obstacle;

    protected Vector2i m_position = new Vector2i();

    public void SetPosition(int x, int y)
    {
        m_position = new Vector2i(x, y);
    }

    public int X
    {
        get { return m_position.x; }
    }

    public int Y
    {
        get { return m_position.y; }
    }

    public virtual void onTend()
    {
    }
}
