/*
 * Shows the loading text and the version on the title screen. After two onSecond ticks it replaces
 * the loading text with a start text, and tapping that text switches to the tavern scene.
 */
using UnityEngine;

public class UITitleMediator : BaseMediator
{
    private float m_timer;

    [Inject]
    public ISystemService m_serviceSys { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();
        m_ui.SetEnable("txtLoading", true);
        m_ui.SetEnable("txtStart", false);
        m_ui.SetValue("txtVersion", m_serviceSys.VERSION);

        m_ui.SetButtonEvent("txtStart", () => { m_signalSwitchScene.Dispatch(eScene.Tavern); });
    }

    protected override void onEnterScene()
    {
        // Counted down by one on each onSecond call.
        m_timer = 2;
    }

    protected override void onSecond()
    {
        if (m_timer > 0)
        {
            m_timer--;
            if (m_timer <= 0)
            {
                m_ui.SetEnable("txtLoading", false);
                m_ui.SetEnable("txtStart", true);
            }
        }
    }
}
