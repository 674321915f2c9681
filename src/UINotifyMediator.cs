/*
 * Shows a short text toast from ShowNotifySignal. The panel scales up from zero height in 0.1 s,
 * holds for 1 s, shrinks back in 0.1 s and is hidden, with Mask shown for the whole 1.2 s. A
 * request that arrives while a toast is showing is dropped, not queued.
 */
using System.Collections;
using UnityEngine;

public class UINotifyMediator : BaseMediator
{
    [Inject]
    public ShowNotifySignal m_signalShowNotify { get; set; }

    /// <summary>
    /// Set at the coroutine's first step and cleared at its end; onShowNotify drops requests while
    /// it is true.
    /// </summary>
    private bool m_inShowing;

    public override void OnRegister()
    {
        base.OnRegister();

        m_signalShowNotify.AddListener(onShowNotify);

        m_ui.SetEnable("Mask", false);
        m_ui.SetEnable("NotifyBg", false);
    }

    public override void OnRemove()
    {
        base.OnRemove();
        m_signalShowNotify.RemoveListener(onShowNotify);
    }

    private void onShowNotify(string notify)
    {
        if (m_inShowing)
        {
            return;
        }

        // The text is set and the panel enabled before the coroutine starts, so the tween runs on
        // a visible object.
        m_ui.SetValue("txtNotifyInfo", notify);
        m_ui.SetEnable("NotifyBg", true);
        StartCoroutine(showingNotify());
    }

    private IEnumerator showingNotify()
    {
        m_inShowing = true;
        m_ui.SetEnable("Mask", true);
        var go = m_ui.GetWidget<Transform>("NotifyBg").gameObject;
        // x stays 1 and y is 0, so the panel grows and shrinks only vertically.
        var scale = new Vector2(1,0);
        TweenScale.Begin(go, 0.1f, Vector3.one).from = scale;
        // 0.1 s for the grow tween, then a 1 s hold.
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(1f);
        TweenScale.Begin(go, 0.1f, scale);
        yield return new WaitForSeconds(0.1f);
        // The panel is hidden here, and the next onShowNotify enables it again.
        go.SetActive(false);
        m_inShowing = false;
        m_ui.SetEnable("Mask", false);
    }
}
