/*
 * Moves a bullet in one of eight directions, in cells per second, from a start cell. It flags
 * itself dead on touching the hero or after travelling more than 12 cells. SetParam sets the
 * position and the per-second step and must run before onUpdate.
 */
using UnityEngine;

public class Bullet : MoveObject
{
    public float m_velocity;

    private Vector2 m_addOffset;
    private Vector2 m_initPosition;

    /// <summary>
    /// Expects every touched object to carry a BaseMapObject component. Contact with any type other
    /// than the hero has no effect here.
    /// </summary>
    public override void onHitOtherObject(GameObject other)
    {
        eMapObject type = other.GetComponent<BaseMapObject>().m_type;
        if (type == eMapObject.hero)
        {
            m_isAlive = false;
        }
    }

    /// <summary>
    /// Diagonal steps divide each axis by 1.414, about the square root of two, so diagonal speed
    /// matches straight speed. With m_velocity 5, each axis gets about 3.54, and the combined speed
    /// is about 5. A direction not listed leaves the previous step unchanged.
    /// </summary>
    public void SetParam(Vector2 startPos, eDirection dir)
    {
        m_initPosition = startPos;
        m_position = m_initPosition;

        switch (dir)
        {
            case eDirection.left:
                m_addOffset = new Vector2(-m_velocity, 0);
                break;
            case eDirection.right:
                m_addOffset = new Vector2(m_velocity, 0);
                break;
            case eDirection.up:
                m_addOffset = new Vector2(0, m_velocity);
                break;
            case eDirection.down:
                m_addOffset = new Vector2(0, -m_velocity);
                break;
            case eDirection.leftDown:
                m_addOffset = new Vector2(-m_velocity / 1.414f, -m_velocity / 1.414f);
                break;
            case eDirection.rightDown:
                m_addOffset = new Vector2(m_velocity / 1.414f, -m_velocity / 1.414f);
                break;
            case eDirection.leftUp:
                m_addOffset = new Vector2(-m_velocity / 1.414f, m_velocity / 1.414f);
                break;
            case eDirection.rightUp:
                m_addOffset = new Vector2(m_velocity / 1.414f, m_velocity / 1.414f);
                break;
        }

        m_initPosition = new Vector2(m_position.x, m_position.y);
    }

    public override bool onUpdate(float deltaTime)
    {
        m_position += m_addOffset * deltaTime;

        // The range check uses the same 12-cell limit as straight-flying arrows.
        if ((m_initPosition - m_position).magnitude > 12)
        {
            m_isAlive = false;
        }

        refreshPosition();
        return m_isAlive;
    }
}
