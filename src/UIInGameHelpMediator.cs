/*
 * In-game help popup that pages through the current level's help images. Popup tweens the content
 * from y 750 to the origin, dispatches pause with (true, false) and shows the first image. Closing
 * dispatches (false, false) and tweens the content back. The arrows move m_curIndex without
 * wrapping.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInGameHelpMediator : BaseMediator
{
	private int m_curIndex;

	[Inject]
	public IGameCtxModel m_modelGameCtx{ get; set; }

	[Inject]
	public PauseResumeSignal m_signalPauseResume{ get; set; }

	public override void OnRegister()
	{
		base.OnRegister();
		m_ui.SetButtonEvent("Mask", onClose);
		m_ui.SetButtonEvent("btnClose", onClose);
		m_ui.SetButtonEvent("btnRight", onRight);
		m_ui.SetButtonEvent("btnLeft", onLeft);
	}

	protected override void onEnterScene()
	{
		gameObject.SetActive(true);
		m_ui.SetEnable("Mask", false);
		m_ui.GetWidget<RectTransform>("content").localPosition = new Vector2(0, 750);
	}

	protected override void onPopup(object param)
	{
		m_ui.SetEnable("Mask", true);
		TweenPosition.Begin(m_ui.GetWidget<Transform>("content").gameObject, 0.1f, Vector3.zero);

		m_signalPauseResume.Dispatch(true, false);
		// Each opening starts again from the first page.
		m_curIndex = 0;
		// With no help images, the picture is left as it was.
		if (m_modelGameCtx.LEVEL_INFO.m_inGameHelp.Count > 0)
		{
			m_ui.GetWidget<Image>("imgHelp").sprite = m_modelGameCtx.LEVEL_INFO.m_inGameHelp[m_curIndex];
		}
	}

	void onClose()
	{
		m_signalPauseResume.Dispatch(false, false);
		m_ui.SetEnable("Mask", false);
		TweenPosition.Begin(m_ui.GetWidget<Transform>("content").gameObject, 0.1f, new Vector2(0, 750));
	}

	void onLeft()
	{
		if(m_curIndex > 0)
		{
			--m_curIndex;
			m_ui.GetWidget<Image>("imgHelp").sprite = m_modelGameCtx.LEVEL_INFO.m_inGameHelp[m_curIndex];
		}
	}
	void onRight()
	{
		// Count - 1 is the last valid index, so with three images the index stops at 2.
		if(m_curIndex < m_modelGameCtx.LEVEL_INFO.m_inGameHelp.Count - 1)
		{
			++m_curIndex;
			m_ui.GetWidget<Image>("imgHelp").sprite = m_modelGameCtx.LEVEL_INFO.m_inGameHelp[m_curIndex];
		}
	}
}
