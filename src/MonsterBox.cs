/*
 * Boxes that react to the hero's Manhattan distance in cells. Beyond 3 they stay idle, at exactly
 * 3 they show the alert sprite and shake, and under 3 they enter boost, which they never leave.
 * Boost is timed: after 0.7 s a BoxBreakEffect is added at the box's cell, after 0.3 s more the
 * box sprite hides, and after 0.5 s more onBoost runs. When m_destroyAfterBoost is set, the box
 * then flags itself dead 0.1 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.injector.api;

/// <summary>
/// normal sprite --> hurt sprite --> bomb sprite
/// </summary>
public class BaseMonsterBox : StaticObject
{
    public Sprite idleSprite;
    public Sprite alertSprite;
    public Sprite boostSprite;
    public SpriteRenderer m_boxSprite;

    protected IGameCtxModel m_modelGameCtx;
    protected eStatus m_status;
    protected bool m_randomShake;

    private bool m_inShake;
    private Vector2 m_localPosition;

    #region MonoBehaviour

    private void Awake()
    {
        m_modelGameCtx = GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<IGameCtxModel>();

        m_status = eStatus.idle;
        m_randomShake = false;

        onInit();
    }

    #endregion

    /// <summary>
    /// A pooled box comes back closed and idle, as Awake first left it.
    /// </summary>
    public override void reset()
    {
        base.reset();
        m_inShake = false;
        m_boxSprite.enabled = true;
        m_boxSprite.sprite = idleSprite;
        // Calling Awake again fetches the model anew, sets m_status back to idle, stops the random
        // shaking and reruns onInit.
        Awake();
    }

    public override bool onUpdate(float deltaTime)
    {
        int hx = m_modelGameCtx.HERO.X;
        int hy = m_modelGameCtx.HERO.Y;

        // With the hero at (5, 2) and the box at (7, 3), the distance is 2 + 1 = 3, which gives
        // alert.
        int dis = Mathf.Abs(hx - X) + Mathf.Abs(hy - Y);
        eStatus status = dis > 3 ? eStatus.idle : dis == 3 ? eStatus.alert : eStatus.boost;

        // A state change runs only when the status differs and the box is not yet in boost. This
        // keeps the boost sequence from being interrupted or started twice.
        if (status != m_status && m_status != eStatus.boost)
        {
            gotoState(status);
        }

        if (m_randomShake)
        {
            // The first shake call only records the resting position. Each later frame places the
            // box at a random 0..10 unit offset on each axis from that position.
            shake(true);
        }

        return m_isAlive;
    }

    protected virtual void onInit()
    {
    }

    protected virtual void onBoost()
    {
    }

    #region Private functions

    private void gotoState(eStatus status)
    {
        if (status == eStatus.idle)
        {
            m_boxSprite.sprite = idleSprite;
            m_randomShake = false;
            // Puts the box back at the position recorded when shaking began.
            shake(false);
        }
        else if (status == eStatus.alert)
        {
            m_boxSprite.sprite = alertSprite;
            m_randomShake = true;
        }
        else if (status == eStatus.boost)
        {
            m_boxSprite.sprite = boostSprite;
            m_randomShake = true;
            StartCoroutine(boosting());
        }

        m_status = status;
    }

    private IEnumerator boosting()
    {
        const float bombAnimLength = 0.7f;
        const float blastAnimLength = 0.3f;
        const float shrinkLength = 0.5f;

        yield return new WaitForSeconds(bombAnimLength);

        m_modelGameCtx.MAP.AddEffect("Map/MapEffect/BoxBreakEffect", X, Y);

        yield return new WaitForSeconds(blastAnimLength);

        m_boxSprite.enabled = false;

        yield return new WaitForSeconds(shrinkLength);

        onBoost();
        if (m_destroyAfterBoost)
        {
            yield return new WaitForSeconds(0.1f);
            m_isAlive = false;
        }
    }

    private void shake(bool enable)
    {
        if (enable)
        {
            if (m_inShake)
            {
                transform.localPosition = new Vector2(
                    Random.value * 10f,
                    Random.value * 10f) + m_localPosition;
            }
            else
            {
                m_localPosition = transform.localPosition;
                m_inShake = true;
            }
        }
        else
        {
            transform.localPosition = m_localPosition;
            m_inShake = false;
        }
    }

    #endregion

    /// <summary>
    /// Defaults to true. A subclass can clear it to keep the box alive after onBoost.
    /// </summary>
    protected bool m_destroyAfterBoost = true;

    protected enum eStatus
    {
        idle,
        alert,
        boost,
    }
}

public class BombBox : BaseMonsterBox
{
    protected override void onInit()
    {
    }

    protected override void onBoost()
    {
    }
}

public class GhostBox : BaseMonsterBox
{
    protected override void onInit()
    {
    }

    protected override void onBoost()
    {
    }
}
