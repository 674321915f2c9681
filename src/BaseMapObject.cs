/*
 * Base for map objects. It forwards both 2D trigger enter and stay events to the virtual
 * onHitOtherObject, sets draw order, and keeps the alive flag that onUpdate returns. Subclasses
 * clear m_isAlive to ask their owner to drop them, and reset sets it back when an instance is
 * reused.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;

public class BaseMapObject : BaseGameObject
{
    public SortingGroup m_sortingGroup;
    public SpriteRenderer m_sprite;
    public eMapObject m_type;

    protected bool m_isAlive = true;
    protected int m_depth;

    #region MonoBehaviour

    void OnTriggerEnter2D(Collider2D other)
    {
        onHitOtherObject(other.gameObject);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        onHitOtherObject(other.gameObject);
    }

    #endregion

    public virtual void onHitOtherObject(GameObject other)
    {
    }

    /// <summary>
    /// A SpriteRenderer takes precedence, and the SortingGroup is set only when no sprite is
    /// assigned. With neither assigned, only m_depth is stored. Subclasses read m_depth to raise
    /// the order relative to it.
    /// </summary>
    public void SetDepth(int depth)
    {
        m_depth = depth;
        if (m_sprite)
        {
            m_sprite.sortingOrder = depth;
        }
        else if (m_sortingGroup)
        {
            m_sortingGroup.sortingOrder = depth;
        }
    }

    public bool ALIVE
    {
        set { m_isAlive = value; }
    }

    public virtual void reset()
    {
        m_isAlive = true;
    }

    public virtual bool onUpdate(float deltaTime)
    {
        return m_isAlive;
    }

    /// <summary>
    /// After the delay, this only clears the alive flag. The object is removed when its owner sees
    /// onUpdate return false.
    /// </summary>
    protected void delayDestroy(float delayTime)
    {
        StartCoroutine(destroyAfterSecond(delayTime));
    }

    #region Private functions

    private IEnumerator destroyAfterSecond(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        m_isAlive = false;
    }

    #endregion
}
