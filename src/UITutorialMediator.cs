/*
 * Shows the tutorial panel on scene entry only while the player's tutorial flag is set. The first
 * tutorial touch clears the flag and hides the panel, whether it comes from the confirm button or
 * from any tavern button click.
 */
using UnityEngine;

public class UITutorialMediator : BaseMediator
{
    [Inject]
    public IPlayerModel m_modelPlayer { get; set; }

    [Inject]
    public TutorialTouchSignal m_signalTutorialTouch { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();

        m_signalTutorialTouch.AddListener(onTouchTutorial);
        m_ui.SetButtonEvent("btnConfirm", () => { m_signalTutorialTouch.Dispatch(); });
    }

    public override void OnRemove()
    {
        base.OnRemove();
        m_signalTutorialTouch.RemoveListener(onTouchTutorial);
    }

    protected override void onEnterScene()
    {
        gameObject.SetActive(m_modelPlayer.TUTORIAL);
    }

    private void onTouchTutorial()
    {
        // The check keeps repeat touches from clearing the flag and hiding the panel again.
        if (m_modelPlayer.TUTORIAL)
        {
            m_modelPlayer.TUTORIAL = false;
            gameObject.SetActive(false);
        }
    }
}
