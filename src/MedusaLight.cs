/*
 * A beam that tracks the hero's column. onAdd places it invisible, with its collider off, on the
 * hero's cell. Over 1.8 s it fades in to 30% alpha. For the next 0.1 s it shows fully with its
 * collider on and jittered, playing the skill sound once. After that it asks to be removed.
 * FollowHero must run before onAdd, and the beam also ends as soon as the hero's status is death.
 */
using UnityEngine;

public class MedusaLight : MoveObject
{
    private const float PRE_TIME = 1.8f;

    private Hero m_hero;
    private Color m_color;

    private float m_timer;
    private bool m_lighting;

    public void FollowHero(Hero hero)
    {
        m_hero = hero;
    }

    public override void onAdd()
    {
        m_position = new Vector2(m_hero.X, m_hero.Y);
        m_color = m_sprite.color;
        m_color.a = 0;
        m_sprite.color = m_color;
        m_collider.enabled = false;

        m_timer = 0;
        m_lighting = false;
        refreshPosition();
    }

    public override bool onUpdate(float deltaTime)
    {
        if (m_hero.STATUS == eHeroStatus.death)
        {
            return false;
        }

        // Only x follows the hero. The row stays the one taken in onAdd.
        m_position.x = m_hero.X;
        refreshPosition();

        m_timer += deltaTime;
        if (m_timer > PRE_TIME + 0.1)
        {
            return false;
        }
        else if (m_timer > PRE_TIME)
        {
            if (!m_lighting)
            {
                ServiceLnk.Instance.AUDIO_SERVICE.PlaySoundEffect("Sound/Se/medusa_skill");
                m_lighting = true;
            }

            m_color.a = 1;
            m_collider.enabled = true;
            // Each frame of the active phase moves the collider's x offset to a random value in
            // 0..1 and keeps its y offset.
            m_collider.offset = new Vector2(Random.value, m_collider.offset.y);
        }
        else
        {
            // Alpha rises linearly to 0.3. At m_timer 0.9, alpha is 0.9 / 1.8 × 0.3 = 0.15.
            m_color.a = m_timer / PRE_TIME * 0.3f; 
        }

        m_sprite.color = m_color;       
        return m_isAlive;
    }
}
