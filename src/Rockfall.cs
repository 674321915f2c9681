/*
 * Drops a rock onto a cell. It starts 16 cells above and falls at velocity cells per second, with
 * its collider enabled only for the last 0.6 cells of the fall. On landing it snaps to the cell,
 * disables the collider, plays the break animation and sound, and dispatches CameraShockSignal. It
 * flags itself dead once that animation stops playing.
 */
using UnityEngine;

public class Rockfall : MoveObject
{
    public float velocity;
    public AnimatorPlayer animPlayer;

    private Vector2 m_fallPoint;
    private bool m_falling;

    public void SetFallPoint(int x, int y)
    {
        m_fallPoint = new Vector2(x, y);
        m_position = m_fallPoint + new Vector2(0, 16f);

        m_collider.enabled = true;
        m_falling = true;
        m_collider.enabled = false;

        animPlayer.Play("rockfall");
        ServiceLnk.Instance.AUDIO_SERVICE.PlaySoundEffect("Sound/Se/rock_droping");
    }

    public override bool onUpdate(float deltaTime)
    {
        if (m_falling)
        {
            m_position += new Vector2(0, -velocity * deltaTime);

            const float hurtOffset = 0.6f;
            // With a fall point at y 4, the collider turns on from y 4.6 down to landing. At
            // velocity 6, that is the final 0.1 s.
            if (m_position.y - m_fallPoint.y <= hurtOffset)
            {
                m_collider.enabled = true;
            }

            if (m_position.y <= m_fallPoint.y)
            {
                // Snapping to the fall point removes any overshoot left by a large frame step.
                m_position = m_fallPoint;
                m_collider.enabled = false;
                m_falling = false;

                animPlayer.Play("rock_break");
                ServiceLnk.Instance.AUDIO_SERVICE.PlaySoundEffect("Sound/Se/rock_break");

                SignalLnk.Instance.GetSignal<CameraShockSignal>().Dispatch();
            }

            refreshPosition();
        }
        else
        {
            if (!animPlayer.PLAYING)
            {
                m_isAlive = false;
            }
        }

        return m_isAlive;
    }
}
