/*
 * Stays alive for TIME seconds, 0.5 by default, then flags itself dead. reset zeroes the timer so
 * a reused sign lasts the full time again.
 */
using UnityEngine;

public class WarningSign : StaticObject
{
    public float TIME = 0.5f;

    private float m_timer = 0;

    public override void reset()
    {
        base.reset();
        m_timer = 0;
    }

    #region MonoBehaviour

    public override bool onUpdate(float deltaTime)
    {
        m_timer += Time.deltaTime;
        if (m_timer >= TIME)
        {
            m_isAlive = false;
        }

        return m_isAlive;
    }

    #endregion
}
