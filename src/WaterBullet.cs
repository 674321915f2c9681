/*
 * A water cannon driven by a timer state machine in onUpdate. It waits, idles, plays a fire
 * animation and shows a burst effect. It then dispatches an OctWaterBullet trap at its X and Y and
 * loops back to waiting.
 */
using UnityEngine;

/// <summary>
/// 水弹炮
/// </summary>
public class WaterBullet : StaticObject
{
    const int STATUS_WAIT = 0;
    const int STATUS_IDLE = 1;
    const int STATUS_PRE_FIRE = 2;
    const int STATUS_FIRE = 3;

    public AnimatorPlayer m_animPlayer;
    public AnimatorPlayer m_breakWater;

    float m_timer = 0;
    int m_status = STATUS_WAIT;

    public override void reset()
    {
        m_status = STATUS_WAIT;
        // A random first wait of 0 to 5 s staggers the cannons. Later waits are 1 s.
        m_timer = Random.value * 5.0f;
        m_breakWater.gameObject.SetActive(false);
    }

    void Awake()
    {
        reset();
    }

    public override bool onUpdate(float deltaTime)
    {
        if (m_status == STATUS_WAIT) {
            m_timer -= deltaTime;
            if (m_timer <= 0) {
                m_status = STATUS_IDLE;
                // After the first wait, a full cycle takes 4.5 + 1.2 + 0.6 + 1.0 = 7.3 s.
                // Overshoot past 0 is dropped at each step, so real cycles run a frame or so
                // longer.
                m_timer = 4.5f;
            }
        }
        else if (m_status == STATUS_IDLE) {
            m_timer -= deltaTime;
            if (m_timer <= 0) {
                m_status = STATUS_PRE_FIRE;
                m_animPlayer.Play("water_fire");
                m_timer = 1.2f;
            }
        }
        else if (m_status == STATUS_PRE_FIRE) {
            m_timer -= deltaTime;
            if (m_timer <= 0) {
                m_breakWater.gameObject.SetActive(true);
                m_breakWater.Play("water_break");
                m_status = STATUS_FIRE;
                m_timer = 0.6f;
            }
        }
        else if (m_status == STATUS_FIRE) {
            m_timer -= deltaTime;
            if (m_timer <= 0) {
                m_breakWater.gameObject.SetActive(false);
                GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<TriggerTrapSignal>().Dispatch(eTrapType.OctWaterBullet, new TrapInfo(X, Y, eDirection.None));
                m_status = STATUS_WAIT;
                m_timer = 1.0f;
            }
        }
        return m_isAlive;
    }
}
