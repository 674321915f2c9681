/*
 * On the first onTend after a reset, pops up the in-game help UI with a null argument and hides
 * the question mark object. Later calls do nothing until reset clears m_hitted.
 */
using UnityEngine;

public class HelpStone : StaticObject
{
    public GameObject m_questionmarkGo;

    private bool m_hitted;

    #region MonoBehaviour

    public override void reset()
    {
        m_hitted = false;
    }

    public override void onTend()
    {
        if (!m_hitted)
        {
            m_hitted = true;
            GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<PopupUISignal>().
                    Dispatch(eUI.InGameHelp, null);
            m_questionmarkGo.SetActive(false);
        }
    }


    #endregion

}
