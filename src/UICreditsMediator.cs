/*
 * Credits panel whose buttons forward to the system service's rating and mail actions. The content
 * waits at y -300 until popup tweens it to the origin. Tapping the mask calls the base
 * onBottomHide.
 */
using UnityEngine;

public class UICreditsMediator : BaseMediator
{
	[Inject]
	public ISystemService m_systemService{ get; set; }

	public override void OnRegister()
	{
		base.OnRegister();
		m_ui.SetButtonEvent("Mask", onBottomHide);

		m_ui.SetButtonEvent("btnRating", ()=> {
			m_systemService.Rating();
		});
		m_ui.SetButtonEvent("btnMail", ()=> {
			m_systemService.SendMail();
		});

		// Set once at registration, so later popups do not refresh the version label.
		m_ui.SetValue("txtVersion", m_systemService.VERSION);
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
