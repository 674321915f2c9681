/*
 * A water spout that moves from waiting to idle. If the hero hits it while idle it plays a jet,
 * during which m_dangerWater is shown only between 1.0 and 1.3 s into the animation. When the jet
 * animation stops, it returns to idle.
 */
using UnityEngine;

/// <summary>
/// 喷水
/// </summary>
public class Water : StaticObject {
    const int STATE_NONE = 0;
    const int STATE_IDLE = 1;
    const int STATE_JET = 2;

    public AnimatorPlayer m_animator;
    public GameObject m_dangerWater;

	float m_timer = 0;
    int m_state = STATE_NONE;
	
    public override void reset()
    {
        // The int overload of Random.Range excludes 1, so this is always 0 and the first onUpdate
        // goes straight to idle.
        m_timer = Random.Range(0, 1);
        m_state = STATE_NONE;
        m_dangerWater.SetActive(false);
    }

    void Awake() {
        reset();
	}

    public override void onHitOtherObject(GameObject other)
    {
        if (other.GetComponent<BaseMapObject>().m_type == eMapObject.hero) {
            jet();
        }
    }

    void jet() {
        // Hits while already jetting, or before the first idle, are ignored.
        if (m_state != STATE_IDLE)
            return;

        m_state = STATE_JET;
        m_animator.Play("water_jet");
        m_timer = 0;
    }
	

    public override bool onUpdate(float deltaTime) {
        if (m_state == STATE_NONE) {
            m_timer -= deltaTime;
            if (m_timer <= 0) {
                m_state = STATE_IDLE;
                m_animator.Play("water_idle");
            }
        }
        else if (m_state == STATE_JET) {
            if (m_animator.PLAYING) {
                m_timer += deltaTime;
                if (m_timer > 1.0f && m_timer <= 1.3f) {
                    m_dangerWater.SetActive(true);
                    // During that window the x position is re-rolled between 0 and 1 every frame,
                    // while y is kept.
                    m_dangerWater.transform.localPosition = new Vector2(Random.value, m_dangerWater.transform.localPosition.y);
                }
                else {
                    m_dangerWater.SetActive(false);
                }
            }
            else {
                m_state = STATE_IDLE;
                m_animator.Play("water_idle");
            }
        }
        return m_isAlive;
	}
}
