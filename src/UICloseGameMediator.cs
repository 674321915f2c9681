/*
 * Quit confirmation popup, which GameCtrlMediator opens when return is signalled in the tavern.
 * The quit button closes the application and tapping the mask hides the panel. The content starts
 * at y -300 with the mask off until the popup slides it in.
 */
using UnityEngine;

public class UICloseGameMediator:BaseMediator
{
    [Inject]
    public ISystemService m_systemService {get;set;}

    public override void OnRegister ()
    {
        base.OnRegister ();

        m_ui.SetButtonEvent("Mask", onBottomHide);
        m_ui.SetButtonEvent("btnQuit", ()=>{m_systemService.CloseApplication();});
    }

    protected override void onEnterScene()
    {
        m_ui.GetWidget<RectTransform>("Content").localPosition = new Vector2(0, -300);
        m_ui.SetEnable("Mask", false);
    }

    protected override void onPopup(object param)
    {
        m_ui.SetEnable("Mask", true);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("Content").gameObject, 0.1f, Vector3.zero);
    }
}
