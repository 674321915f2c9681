/*
 * Base for map objects that move in fractional cell coordinates. refreshPosition converts
 * m_position to 140 units per cell and sets the sprite's sort order by row, using the flying or
 * the ground ordering plus m_zOffset. Subclasses call it after every change to m_position.
 */
using UnityEngine;

public class MoveObject : BaseMapObject
{
    public Collider2D m_collider;
    public bool m_flying;
    public int m_zOffset;

    protected IMoverObjContainer m_container;
    protected Vector2 m_position;

    public void SetContainer(IMoverObjContainer container)
    {
        m_container = container;
    }

    public virtual void onAdd()
    {
        refreshPosition();
    }

    public virtual void onRemove()
    {
    }

    protected void refreshPosition()
    {
        transform.localPosition = new Vector3(m_position.x * 140f, m_position.y * 140f);

        if (m_flying)
        {
            m_sprite.sortingOrder = GameUtils.GetFlyingDisplayOrder(m_position.y) + m_zOffset;
        }
        else
        {
            m_sprite.sortingOrder = GameUtils.GetMoverDisplayOrder(m_position.y) + m_zOffset;
        }
    }
}
