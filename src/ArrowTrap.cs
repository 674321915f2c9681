/*
 * A trap that reacts to the hero touching it. It first swaps between its hit and normal sprites at
 * 0.33 s steps for about 1 s. It then dispatches TriggerTrapSignal with its cell and
 * m_fromDirection. m_isIdle blocks new triggers until 0.66 s after that dispatch, and reset
 * re-arms it at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.injector.api;

public class ArrowTrap : StaticObject
{
    public eDirection m_fromDirection;
    public Sprite m_normalImg;
    public Sprite m_hitImg;

    private bool m_isIdle = true;

    public override void reset()
    {
        m_isIdle = true;
    }

    public override void onHitOtherObject(GameObject other)
    {
        // The base class forwards both trigger-enter and trigger-stay events here. A hero who
        // stays on the trap therefore sets it off again as soon as m_isIdle turns true.
        if (other.GetComponent<BaseMapObject>().m_type == eMapObject.hero)
        {
            trigger();
        }
    }

    private void trigger()
    {
        if (!m_isIdle)
        {
            return;
        }

        m_isIdle = false;
        StartCoroutine(loosing());
    }

    private IEnumerator loosing()
    {
        m_sprite.sprite = m_hitImg;
        yield return new WaitForSeconds(0.33f);
        m_sprite.sprite = m_normalImg;
        yield return new WaitForSeconds(0.33f);
        m_sprite.sprite = m_hitImg;
        yield return new WaitForSeconds(0.33f);
        m_sprite.sprite = m_normalImg;

        // The signal is looked up from the game context's injection binder at the moment of
        // dispatch.
        var triggerTrapSignal = GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<TriggerTrapSignal>();
        triggerTrapSignal.Dispatch(eTrapType.Arrow, new TrapInfo(X, Y, m_fromDirection));
        yield return new WaitForSeconds(0.66f);
        m_isIdle = true;
    }
}
