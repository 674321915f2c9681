/*
 * Popup panel listing the best distance for six levels. Each popup fills the rows, enables the
 * mask and slides the content in, and closing slides it back out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchievementMediator:BaseMediator
{
    [Inject]
    public IAchievementModel m_modelAchievement {get;set;}

    [Inject]
    public ILevelModel m_modelLevel {get;set;}

    public override void OnRegister ()
    {
        base.OnRegister ();

        // Tapping the mask closes the panel like the close button; score buttons 1 to 6 map onto
        // indexes 0 to 5.
        m_ui.SetButtonEvent("Mask", onClose);
        m_ui.SetButtonEvent("btnClose", onClose);
        m_ui.SetButtonEvent("btnShareGame", onShareGame);

        m_ui.SetButtonEvent("btnBestScore1", ()=>{onLeaderboard(0);});
        m_ui.SetButtonEvent("btnBestScore2", ()=>{onLeaderboard(1);});
        m_ui.SetButtonEvent("btnBestScore3", ()=>{onLeaderboard(2);});
        m_ui.SetButtonEvent("btnBestScore4", ()=>{onLeaderboard(3);});
        m_ui.SetButtonEvent("btnBestScore5", ()=>{onLeaderboard(4);});
        m_ui.SetButtonEvent("btnBestScore6", ()=>{onLeaderboard(5);});
    }
        
    protected override void onEnterScene()
    {
        gameObject.SetActive(true);
        m_ui.SetEnable("Mask", false);
        // The content starts at y 750, the same position onClose tweens back to, with the mask off
        // until a popup.
        m_ui.GetWidget<RectTransform>("Content").localPosition = new Vector2(0, 750);
    }

    protected void onClose()
    {
        m_ui.SetEnable("Mask", false);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("Content").gameObject, 0.1f, new Vector2(0, 750));
    }

    protected override void onPopup(object param)
    {
        for(int i=0;i<6;i++)
        {
            string levelName = m_modelLevel.GetLevelNameByIndex(i);
            int maxDistance = m_modelLevel.GetMaxDistance(levelName);
            // Only levels with a recorded best get an enabled button and a text such as 42/50 M,
            // where 50 is (m_finalBlockIndex-1)*10 for an index of 6.
            if(maxDistance >0)
            {
                int fullDistance = (m_modelLevel.GetLevelInfo(levelName).m_finalBlockIndex-1)*10;

                m_ui.SetButtonEnable("btnBestScore"+(i+1), true);
                m_ui.SetValue("txtBestScore"+(i+1), maxDistance+"/"+fullDistance+" M");

                // Reaching the full distance turns the text gold; otherwise it keeps the beige
                // that unplayed rows also use.
                if(maxDistance >= fullDistance)
                {
                    m_ui.GetWidget<Text>("txtBestScore"+(i+1)).color = new Color(255f/255, 210f/255, 0);
                }
                else
                {
                    m_ui.GetWidget<Text>("txtBestScore"+(i+1)).color = new Color(246f/255, 220f/255, 179f/255);
                }
            }
            else
            {
                m_ui.SetButtonEnable("btnBestScore"+(i+1), false);
                m_ui.SetValue("txtBestScore"+(i+1), "---");
                m_ui.GetWidget<Text>("txtBestScore"+(i+1)).color = new Color(246f/255, 220f/255, 179f/255);
            }
        }

        m_ui.SetEnable("Mask", true);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("Content").gameObject, 0.1f, Vector3.zero);
    }

    void onShareGame()
    {
    }

    void onLeaderboard(int index)
    {
    }
}
