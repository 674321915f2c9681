/*
 * Plays "box_break" once when started, and from onUpdate reports itself dead as soon as the
 * animator is no longer playing.
 */
using UnityEngine;

public class BoxBreakEffect : StaticObject
{
    public AnimatorPlayer animatorPlayer;

    #region MonoBehaviour

    void Start()
    {
        animatorPlayer.Play("box_break", 1);
    }

    #endregion

    public override bool onUpdate(float deltaTime)
    {
        if (!animatorPlayer.PLAYING)
        {
            m_isAlive = false;
        }

        return m_isAlive;
    }
}
