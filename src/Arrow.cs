/*
 * Moves an arrow in a straight line through map cells and flags it dead once it is more than 12
 * cells from where it started. Set m_toDirection and m_velocity first. SetParam then sets both the
 * start cell and the per-second step, and it must run before the first onUpdate.
 */
using UnityEngine;

public class Arrow : MoveObject
{
    public eDirection m_toDirection;
    public float m_velocity;

    private Vector2 m_addOffset;
    private Vector2 m_initPosition;

    private float HOR_START_OFFSET = 6;
    private float VER_START_OFFSET = 4;

    /// <summary>
    /// The arrow starts 6 cells to one side of the trap, or 4 cells above or below it, on the side
    /// opposite its heading. For a left-flying arrow from a trap at x=5, it starts at x=11 and
    /// steps by -m_velocity per second. Any other direction leaves the position and step as they
    /// were.
    /// </summary>
    public void SetParam(Vector2i trapPosition)
    {
        switch (m_toDirection)
        {
            case eDirection.left:
                m_position = new Vector2(trapPosition.x + HOR_START_OFFSET, trapPosition.y);
                m_addOffset = new Vector2(-m_velocity, 0);
                break;
            case eDirection.right:
                m_position = new Vector2(trapPosition.x - HOR_START_OFFSET, trapPosition.y);
                m_addOffset = new Vector2(m_velocity, 0);
                break;
            case eDirection.up:
                m_position = new Vector2(trapPosition.x, trapPosition.y - VER_START_OFFSET);
                m_addOffset = new Vector2(0, m_velocity);
                break;
            case eDirection.down:
                m_position = new Vector2(trapPosition.x, trapPosition.y + VER_START_OFFSET);
                m_addOffset = new Vector2(0, -m_velocity);
                break;
        }

        m_initPosition = new Vector2(m_position.x, m_position.y);
    }

    public override bool onUpdate(float deltaTime)
    {
        m_position += m_addOffset * deltaTime;

        // Range is measured from m_initPosition. With m_velocity 8, the 12-cell limit is passed
        // after about 1.5 s of accumulated deltaTime.
        if ((m_initPosition - m_position).magnitude > 12)
        {
            m_isAlive = false;
        }

        refreshPosition();
        return m_isAlive;
    }
}
