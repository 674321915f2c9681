/*
 * Removes itself once the hero touches it. The first hero contact after a reset sets m_hitted and
 * clears the alive flag 0.1 s later, and later contacts are ignored.
 */
using UnityEngine;
using strange.extensions.injector.api;

public class Indicator : StaticObject
{
    private bool m_hitted;

    #region MonoBehaviour

    public override void reset()
    {
        m_hitted = false;
    }

    public override void onHitOtherObject(GameObject other)
    {
        if (!m_hitted && other.GetComponent<BaseMapObject>().m_type == eMapObject.hero)
        {
            m_hitted = true;
            delayDestroy(0.1f);
        }
    }

    #endregion
}
