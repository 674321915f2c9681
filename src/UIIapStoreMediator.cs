/*
 * In-app store scene. On entering, it binds each SKU in the store model in order to widgets
 * itemIAP1, itemIAP2 and so on. Each gets its item info, the service's price string and a callback
 * that dispatches a purchase signal. It then asks the IAP service to restore purchases. Home
 * returns to the last scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIIapStoreMediator : BaseMediator
{
	[Inject]
	public IIapStoreModel m_modelIapStore{ get; set; }

	[Inject]
	public IGameCtxModel m_modelGameCtx{ get; set; }

	[Inject]
	public IIapService m_serviceIAP{ get; set; }

	[Inject]
	public PurchaseItemSignal m_signalPurchaseItem{ get; set; }

	public override void OnRegister()
	{
		base.OnRegister();

		m_ui.SetButtonEvent("btnHome", ()=>
		{
			m_signalSwitchScene.Dispatch(m_modelGameCtx.LAST_SCENE);
		});
	}

	protected override void onEnterScene()
	{
		List<string> items = m_modelIapStore.ALL_IAP_ITEMS;

		for (int i = 0; i < items.Count; ++i)
		{
			ItemIap item = m_ui.GetWidget<ItemIap>("itemIAP" + (i+1));
			string sku = items [i];

			item.SetItem(m_modelIapStore.GetItemInfo(sku));
			item.SetPriceString(m_serviceIAP.GetPriceString(sku));
			item.SetClickCallback(onPurchase);
		}

		m_serviceIAP.RestoreIAP();
	}

	void onPurchase(string sku)
	{
		m_signalPurchaseItem.Dispatch(sku);
	}
}
