/*
 * A box that opens once when the hero touches it. It raises its draw order by 100, tweens the box
 * image up to y 124 over 0.3 s, swaps to the open sprite, and dispatches OpenBoxSignal with its
 * loot type and cell. It then flags itself dead 1 s later. Awake and reset show it closed and
 * ready again.
 */
using UnityEngine;
using System.Collections;

public class LootBox : StaticObject
{
    public eLootType type;
    public SpriteRenderer imageBox;
    public Sprite m_normalImage;
    public Sprite m_openImage;

    private bool m_notOpened;

    #region MonoBehaviour

    public override void reset()
    {
        m_sprite.sprite = m_normalImage;
        m_notOpened = true;
    }

    private void Awake()
    {
        reset();
    }

    public override void onHitOtherObject(GameObject other)
    {
        if (other.GetComponent<BaseMapObject>().m_type == eMapObject.hero)
        {
            openBox();
        }
    }

    #endregion

    private void openBox()
    {
        // m_notOpened makes repeated enter and stay contacts start the opening only once.
        if (m_notOpened)
        {
            m_notOpened = false;
            StartCoroutine(openingBox());
        }
    }

    private IEnumerator openingBox()
    {
        const float animDuration = 0.3f;

        // A higher sorting order draws in front, so the rising box appears above its neighbours.
        // SetDepth also stores the raised value in m_depth.
        SetDepth(m_depth + 100);

        TweenPosition.Begin(imageBox.gameObject, animDuration, new Vector2(0, 124f));
        
        yield return new WaitForSeconds(animDuration);

        m_sprite.sprite = m_openImage;

        GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<OpenBoxSignal>().Dispatch(type, m_position);
        delayDestroy(1f);
    }
}
