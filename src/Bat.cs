/*
 * Flies a bat through waypoints given relative to its start position, at m_velocity cells per
 * second, and flags it dead after it passes the last one. SetParam expects a path with at least
 * one point, because gotoNode(0) indexes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bat : MoveObject
{
    public float m_velocity;

    private List<Vector2> m_path;
    private Vector2 m_initPos;
    private int m_destIndex;
    private Vector2 m_flyDirection;

    public void SetParam(Vector2 pos, List<Vector2> path)
    {
        m_initPos = pos;
        m_path = path;
        m_position = m_initPos;

        gotoNode(0);
    }

    public override bool onUpdate(float deltaTime)
    {
        m_position += m_flyDirection * deltaTime * m_velocity;

        Vector2 dest = m_path[m_destIndex] + m_initPos;
        float hDir = Mathf.Sign(dest.x - m_position.x);
        float vDir = Mathf.Sign(dest.y - m_position.y);

        // A waypoint counts as reached once the sign of the remaining offset on either axis
        // differs from the flight direction's sign, meaning the bat has overshot it. For example,
        // flying right toward x=3 from 2.95 with a 0.1 step reaches 3.05; hDir becomes -1 against
        // a direction sign of 1, so the bat turns to the next node.
        if (Mathf.Abs(Mathf.Sign(m_flyDirection.x) - hDir) > float.Epsilon ||
            Mathf.Abs(Mathf.Sign(m_flyDirection.y) - vDir) > float.Epsilon)
        {
            if (m_destIndex + 1 >= m_path.Count)
            {
                m_isAlive = false;
            }
            else
            {
                gotoNode(m_destIndex + 1);
            }
        }

        refreshPosition();
        return m_isAlive;
    }

    /// <summary>
    /// Aims straight at the waypoint from the current position. The sprite is flipped only when the
    /// unit direction's x is above 0.1, that is, when flying rightward.
    /// </summary>
    private void gotoNode(int index)
    {
        m_destIndex = index;
        Vector2 dest = m_path[m_destIndex] + m_initPos;

        m_flyDirection = (dest - m_position).normalized;
        m_sprite.flipX = m_flyDirection.x > 0.1f;
    }
}
