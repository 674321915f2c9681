/*
 * Top HUD with gold, laurels and a mute toggle, plus IAP and ad buttons that registration hides.
 * Any button click dispatches the tutorial touch signal. When gold rises from a named UI other
 * than InGame, coins fly from that UI's gold icon to the HUD's. The label then tweens to the
 * model's value after the slowest coin lands. A drop tweens the label at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHudMediator : BaseMediator
{
    [Inject]
    public IPlayerModel m_modelPlayer { get; set; }

    [Inject]
    public GoldRefreshSignal m_signalGoldRefresh { get; set; }

	[Inject]
	public TutorialTouchSignal m_signalTutorialTouch{ get; set; }
	

	public override void OnRegister()
	{
		base.OnRegister();
		m_ui.SetButtonEvent("btnGetGold", () =>
		{
			m_signalSwitchScene.Dispatch(eScene.Iap);
		});
		m_ui.SetButtonEvent("btnAd", () =>
		{
			m_signalPopupUI.Dispatch(eUI.Ad, null);
		});
		m_ui.GetWidget("btnMuteSound").SetToggleChangeEvent(value =>
		{
			// The toggle value means muted, so sound is enabled when the toggle is off. The player
			// model stores the setting.
			m_serviceAudio.SOUND_ENABLE = !value;
			m_modelPlayer.SetMute(value);
		});
		m_ui.SetEnable("btnAd", false);
		m_ui.SetEnable("btnGetGold", false);

		m_signalGoldRefresh.AddListener(onGoldRefresh);
	}

	public override void OnRemove()
	{
		base.OnRemove();
		m_signalGoldRefresh.RemoveListener(onGoldRefresh);
	}


    protected override void onEnterScene()
    {
		m_ui.GetWidget("txtGold").SetValue(m_modelPlayer.GetGold().ToString());
		m_ui.GetWidget("txtLaurel").SetValue(m_modelPlayer.GetLaurel().ToString());
		m_ui.GetWidget("btnMuteSound").SetToggleValue(m_modelPlayer.IsMute());
		m_ui.SetEnable("RightTop", true);
    }

	protected override void onAnyButtonClk()
	{
		m_signalTutorialTouch.Dispatch();
	}

    private void onGoldRefresh(int count, eUI sourceUI)
    {
		// A count of 0, or a gain from None or InGame, changes nothing on screen.
		if(count > 0 && sourceUI != eUI.None && sourceUI != eUI.InGame)
		{
			// WIDGET is read straight after Dispatch to find the source UI's gold icon.
			m_signalGetWidget.Dispatch(sourceUI, "iconGold");
			// Both points are converted into this HUD's local space, since the coins are parented
			// to this transform.
			Vector3 src = transform.worldToLocalMatrix.MultiplyPoint(m_signalGetWidget.WIDGET.GetComponent<Transform>().position);
			Vector3 dest = transform.worldToLocalMatrix.MultiplyPoint(m_ui.GetWidget<Transform>("iconGold").position);

			// One coin per 10 gold, with at least one: 35 gives 3 coins and 7 gives 1.
			int numCoin = count / 10;

			if (numCoin < 1)
			{
				numCoin = 1;
			}

			float maxFlyTime = 0;
			for (int i = 0; i < numCoin; ++i)
			{
				ItemFlyingCoin coin = GameObjectPool.Instance.CreateGO("UIItem/ItemFlyingCoin", transform).GetComponent<ItemFlyingCoin>();
				float flyTime = UnityEngine.Random.Range(0.8f, 1.2f);
				coin.StartFly(src, dest, flyTime);

				if(flyTime > maxFlyTime)
				{
					maxFlyTime = flyTime;
				}
			}
			// Each flight lasts 0.8 to 1.2 s. Waiting for the longest keeps the label from
			// changing before the last coin arrives.
			StartCoroutine(addGoldCount(maxFlyTime));
		}
		else if(count < 0) {
			TweenNumberLabel.Begin(m_ui.GetWidget("txtGold").GetGameObj(), 0.5f, m_modelPlayer.GetGold());
		}
    }

	IEnumerator addGoldCount(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		TweenNumberLabel.Begin(m_ui.GetWidget("txtGold").GetGameObj(), 0.5f, m_modelPlayer.GetGold());
	}
}
