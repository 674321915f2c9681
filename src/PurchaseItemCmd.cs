/*
 * Starts an in-app purchase for the sku in argument 0. When the service calls back, it credits the
 * item's coins on success and shows a success or failure notice.
 */
using UnityEngine;

public class PurchaseItemCmd : BaseCommand {

    /// <summary>
    /// The sku is kept in a field because onPurchaseDone runs later and needs it to look up the
    /// coins.
    /// </summary>
    string m_sku;

    [Inject]
    public IIapService m_serviceIap { get; set; }

    [Inject]
    public IIapStoreModel m_modelIapStore { get; set; }

    [Inject]
    public IPlayerModel m_modelPlayer { get; set; }

    [Inject]
    public ShowNotifySignal m_signalShowNotify { get; set; }

    public override void Execute() {
        m_sku = getParam(0).ToStr();
        m_serviceIap.PurchaseItem(m_sku, onPurchaseDone);
        Retain();
    }
    
    void onPurchaseDone(bool success) {
        if (success) {
            var item = m_modelIapStore.GetItemInfo(m_sku);
            m_modelPlayer.UpdateGold(item.m_coin);
            m_serviceTrack.Track("IAP", "", "", item.m_coin);
            m_signalShowNotify.Dispatch("PURCHASE SUCCESS");
        }
        else {
            m_signalShowNotify.Dispatch("PURCHASE FAILED");
        }
        Release();
    }
}
