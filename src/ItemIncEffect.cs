/*
 * Shows a "+count" label that moves from srcY to destY and fades from opaque to clear over 0.7 s.
 * It flags itself dead 1.6 s after the tweens end, 2.3 s in total. reset replays the whole effect
 * for a reused instance.
 */
using UnityEngine;
using System.Collections;

public class ItemIncEffect : StaticObject
{
    public TextMesh m_txt;
    public GameObject content;
    public int srcY;
    public int destY;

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
        const float delay = 0.7f;

        var move = TweenPosition.Begin(content, delay, new Vector2(0, destY));
        move.from = new Vector2(0, srcY);

        var fade = TweenAlpha.Begin(content, delay, 0f);
        fade.from = 1f;

        // The wait covers the 0.7 s tween plus a 1.6 s hold.
        yield return new WaitForSeconds(delay + 1.6f);
        m_isAlive = false;
    }

    #endregion

    /// <summary>
    /// With no TextMesh assigned, the count is ignored. A count of 3 shows "+3".
    /// </summary>
    public void SetCount(int count)
    {
        if (m_txt)
        {
            m_txt.text = "+" + count;
        }
    }
}
