/*
 * A spike that raises and lowers on its own. A countdown in Update starts the acting coroutine,
 * which enables the collider and raises the draw depth while the spike is up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 尖刺
/// </summary>
public class Spike : StaticObject
{
    public const float PERIOD_TIME = 1.9f;

    public AnimatorPlayer m_animPlayer;
    public CircleCollider2D m_collider;

    float m_timer = 0;
    bool m_inAction = false;

    public override void reset()
    {
        // A random start spreads spikes out so they do not rise together.
        m_timer = Random.Range(0, PERIOD_TIME);
        m_inAction = false;
    }

    void Awake()
    {
        reset();
    }

    // Update is called once per frame
    void Update()
    {
        m_timer -= Time.deltaTime;
        if (m_timer <= 0 && !m_inAction)
        {
            StartCoroutine(acting());
            // acting lasts 0.2 + 0.6 + 0.2 + 2.2 = 3.2 s, which is longer than PERIOD_TIME. The
            // timer is therefore already below 0 when m_inAction clears, and the next raise starts
            // on the following frame. Spikes cycle every 3.2 s with the collider on for 1.0 s.
            m_timer = PERIOD_TIME;
        }
    }

    IEnumerator acting()
    {
        m_inAction = true;
        m_animPlayer.Play("spkie_raise");
        m_collider.enabled = true;
        yield return new WaitForSeconds(0.2f);
        SetDepth(GameUtils.GetNormalItemDisplayOrder(Y));
        yield return new WaitForSeconds(0.6f);
        m_animPlayer.Play("spkie_down");
        yield return new WaitForSeconds(0.2f);
        m_collider.enabled = false;
        SetDepth(GameUtils.GetGroundItemDisplayOrder(Y));
        yield return new WaitForSeconds(2.2f);
        m_inAction = false;
    }
}
