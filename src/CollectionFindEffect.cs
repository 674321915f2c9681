/*
 * Shows a collected item's sprite, set through SetCollectionSprite, and flags itself dead 0.9 s
 * after it starts. reset restarts that timer, so a reused instance lasts the full time again.
 */
using UnityEngine;
using System.Collections;

public class CollectionFindEffect : StaticObject
{
    public SpriteRenderer imgCollection;

    #region MonoBehaviour

    private void Start()
    {
        StartCoroutine(showing());
    }

    #endregion

    public override void reset()
    {
        base.reset();
        Start();
    }

    #region Private functions

    private IEnumerator showing()
    {
        const float delay = 0.9f;

        yield return new WaitForSeconds(delay);
        m_isAlive = false;
    }

    #endregion

    public void SetCollectionSprite(Sprite sprite)
    {
        imgCollection.sprite = sprite;
    }
}
