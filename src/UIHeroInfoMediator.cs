/*
 * Detail panel for the hero whose id string is passed to popup. refreshUI reads that hero and its
 * skill from the models and fills the name, price, hearts, skill texts and images. It then sets
 * the controls by state: an unlocked hero hides the hire block and offers Send unless already
 * current, and a locked hero shows the hire block. Hire only dispatches a request. The panel
 * redraws when the hired signal names this hero or the selection changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroInfoMediator : BaseMediator
{
    // The selected hero id
    string m_heroId;

    [Inject]
    public IGameCtxModel m_modelGameContext { get; set; }

    [Inject]
    public IPlayerModel m_modelPlayer { get; set; }

    [Inject]
    public IHeroModel m_modelHero { get; set; }

    [Inject]
    public ISkillModel m_modelSkill { get; set; }

    [Inject]
    public HireHeroSignal m_signalHireHero { get; set; }

    [Inject]
    public HeroHiredSignal m_signalHeroHired { get; set; }

	[Inject]
	public HeroSelectChangeSignal m_signalHeroSelectChange { get; set; }
    

    public override void OnRegister()
    {
		base.OnRegister();
        m_ui.SetButtonEvent("Mask", onBottomHide);
        m_ui.SetButtonEvent("btnHire", onHire);
        m_ui.SetButtonEvent("btnSend", onSetHero);
        m_signalHeroHired.AddListener(onHeroHired);
        m_signalHeroSelectChange.AddListener(() =>
        {
            refreshUI();
        });
    }

    public override void OnRemove()
    {
		base.OnRemove();
		m_signalHeroHired.RemoveListener(onHeroHired);
    }

    protected override void onEnterScene()
    {
        m_ui.GetWidget<RectTransform>("Content").localPosition = new Vector2(0, -300);
        m_ui.SetEnable("Mask", false);
    }

    protected override void onPopup(object param)
    {
        // A param that is not a string becomes null here rather than throwing.
        m_heroId = param as string;

        refreshUI();

        m_ui.SetEnable("Mask", true);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("Content").gameObject, 0.1f, Vector3.zero);
    }

    void refreshUI()
    {
        HeroInfo heroInfo = m_modelHero.GetHeroById(m_heroId);
        m_ui.SetValue("txtName", heroInfo.m_heroName);
        m_ui.GetWidget("txtHirePrice").SetAutoTextValue(heroInfo.m_hirePrice, m_modelPlayer.GetGold());
        m_ui.GetWidget<ItemHeart>("Heart").SetHeartCount(heroInfo.m_initHP, 0);

        var skillInfo = m_modelSkill.GetSkill(heroInfo.m_skill);
        m_ui.SetValue("txtSkillName", skillInfo.m_skillName);
        m_ui.SetValue("txtSkillDesc", skillInfo.m_skillDesc);
        m_ui.GetWidget<Image>("iconSkill").sprite = skillInfo.m_skillIcon;

        m_ui.GetWidget<Image>("imgHeroProfile").sprite = heroInfo.m_imgProfile;

        if (m_modelHero.IsHeroUnlocked(heroInfo.m_heroId))
        {
            m_ui.SetEnable("HireEmploy", false);
            // The hero already chosen gets the flagCurHero marker instead of a Send button.
            if (m_heroId == m_modelGameContext.CURRENT_HERO)
            {
                m_ui.SetEnable("btnSend", false);
                m_ui.SetEnable("flagCurHero", true);
            }
            else
            {
                m_ui.SetEnable("btnSend", true);
                m_ui.SetEnable("flagCurHero", false);
            }
        }
        else
        {
            m_ui.SetEnable("HireEmploy", true);
            m_ui.SetEnable("btnSend", false);
            m_ui.SetEnable("flagCurHero", false);

            // Equal gold counts as enough: 100 gold against a price of 100 enables hiring.
            if(m_modelPlayer.GetGold() >= heroInfo.m_hirePrice)
            {
                m_ui.SetButtonEnable("btnHire", true);
            }
            else
            {
                m_ui.SetButtonEnable("btnHire", false);
            }
        }
    }

    void onSetHero()
    {
        // No refresh is called here; the controls change only the next time refreshUI runs.
        m_modelGameContext.CURRENT_HERO = m_heroId;
    }

    void onHire()
    {
        m_signalHireHero.Dispatch(m_heroId);
    }

    void onHeroHired(string heroId)
    {
        // Hires of other heroes are ignored.
        if (heroId == m_heroId)
        {
            refreshUI();
        }
    }    
}
