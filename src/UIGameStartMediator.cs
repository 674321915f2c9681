/*
 * Countdown overlay for starting a level. It appears when the switch to InGame finishes, with the
 * 3, 2, 1 and Go pictures hidden. It listens for camera status from registration until removal. On
 * Approching, a coroutine slides each picture in from x -900 and out to x 900. It then pops up the
 * in-game UI, hides itself and dispatches the start-level signal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGameStartMediator : BaseMediator
{
    [Inject]
    public StartLevelSignal m_signalStartLevel { get; set; }

	[Inject]
	public CameraStatusChangeSignal m_signalCameraStatusChange{ get; set; }

    public override void OnRegister()
    {
		base.OnRegister();
		m_signalCameraStatusChange.AddListener(onCameraStatusChange);
    }

    public override void OnRemove()
    {
		base.OnRemove();
		m_signalCameraStatusChange.RemoveListener(onCameraStatusChange);
    }

    protected override void onEnterScene()
    {
        gameObject.SetActive(false);
    }

	protected override void onSceneSwitchDone(eScene scene)
	{
		if(scene == eScene.InGame)
		{
			gameObject.SetActive(true);

			m_ui.GetWidget("Pic3").SetEnable(false);
			m_ui.GetWidget("Pic2").SetEnable(false);
			m_ui.GetWidget("Pic1").SetEnable(false);
			m_ui.GetWidget("PicGo").SetEnable(false);
		}
	}

	private void onCameraStatusChange(eCameraStatus status)
	{
		if(status == eCameraStatus.Approching)
		{
			StartCoroutine(animating());
		}
	}

	IEnumerator animating()
	{
		for (int i = 3; i >= 1; --i)
		{
			var name = "Pic" + i;
			m_ui.GetWidget(name).SetEnable(true);
			TweenPosition.Begin(m_ui.GetWidget<Transform>(name).gameObject, 0.1f, Vector3.zero).from= new Vector3(-900, 0);
			// Each number holds for 0.5 s, including its 0.1 s slide-in, and then gets 0.15 s to
			// leave. The three numbers take 1.95 s before Go.
			yield return new WaitForSeconds(0.5f);

			TweenPosition.Begin(m_ui.GetWidget<Transform>(name).gameObject, 0.1f, new Vector3(900, 0));
			yield return new WaitForSeconds(0.15f);
		}

		m_ui.GetWidget("PicGo").SetEnable(true);
		TweenPosition.Begin(m_ui.GetWidget<Transform>("PicGo").gameObject, 0.1f, Vector3.zero).from= new Vector3(-900, 0);
		yield return new WaitForSeconds(0.3f);
		TweenPosition.Begin(m_ui.GetWidget<Transform>("PicGo").gameObject, 0.1f, new Vector3(900, 0));
		yield return new WaitForSeconds(0.2f);

		m_signalPopupUI.Dispatch(eUI.InGame, null);
		gameObject.SetActive(false);
		m_signalStartLevel.Dispatch();
	}
}
