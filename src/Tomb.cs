/*
 * A tomb that reacts once the hero touches it. It flashes white over 0.3 s, dispatches
 * FetchTombBonusSignal once with its tile position, and then ends its life.
 */
using UnityEngine;

/// <summary>
/// 墓地
/// </summary>
public class Tomb : StaticObject {
    
    bool m_hitted = false;

    bool m_disappear = false;
    float m_timer = 0;

    public override void reset() {
        base.reset();
        m_hitted = m_disappear = false;
        m_timer = 0;
    }

    public override void onHitOtherObject(GameObject other) {
        if (other.GetComponent<BaseMapObject>().m_type == eMapObject.hero) {
            SetDepth(GameUtils.GetFlyingDisplayOrder(Y));
            m_hitted = true;
        }
    }

    public override bool onUpdate(float deltaTime) {
        // m_disappear makes this block run only once, so the bonus is dispatched a single time
        // even if the hero keeps touching the tomb.
        if (m_hitted && !m_disappear) {
            var tween = TweenWhite.Begin(gameObject, 0.3f, 1.0f);
            tween.from = 0.0f;
            m_disappear = true;
            m_timer = 0.3f;
            GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<FetchTombBonusSignal>().Dispatch(new Vector2i(this.X, this.Y));
        }
        
        if (m_disappear) {
            m_timer -= deltaTime;
            // m_isAlive goes false once the same 0.3 s as the tween has elapsed.
            if (m_timer <= 0) {
                m_isAlive = false;
            }
        }
        return m_isAlive;
    }
}
