/*
 * Wraps Unity IAP. InitIap registers each catalog sku as a consumable with a Google Play id and
 * starts initialization with this object as listener. OnInitialized stores the controller and
 * indexes products by id, and the purchase, restore and price methods check for this first. The
 * store reports purchase outcomes through ProcessPurchase or OnPurchaseFailed, which pass true or
 * false to the stored callback.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using System.Collections.Generic;

public class IapService : IIapService, IBaseService, IStoreListener
{
    private IStoreController controller;
    private IExtensionProvider extensions;

    [Inject]
    public ShowNotifySignal m_signalShowNotify { get; set; }

    private Action<bool> m_callback;
    /// <summary>
    /// Stays false until OnInitialized runs, and goes back to false when initialization fails.
    /// </summary>
    private bool m_init = false;
    private Dictionary<string, Product> m_productDic;

    public void Init()
    {
        
    }

    public void InitIap(IIapStoreModel modelStore)
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string item in modelStore.ALL_IAP_ITEMS)
        {
            builder.AddProduct(item, ProductType.Consumable, new IDs() {
                {item, GooglePlay.Name}
            });
        }

        UnityPurchasing.Initialize(this, builder);
    }

    #region 购买
    public void PurchaseItem(string sku, Action<bool> callback)
    {
        if (!m_init)
        {
            m_signalShowNotify.Dispatch("IAP NOT INITIALIZED");
            return;
        }

        Product product = controller.products.WithID(sku);

        if (product != null && product.availableToPurchase)
        {
            // Only one callback is held, so a second purchase started before the first completes
            // replaces the first callback.
            m_callback = callback;
            controller.InitiatePurchase(sku);
        }
        else
        {
            m_signalShowNotify.Dispatch("ITEM NOT FOUND");
        }
    }

    public void RestoreIAP()
    {
        if (!m_init)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            var googlePlay = extensions.GetExtension<IGooglePlayStoreExtensions>();
        }
    }

    public string GetPriceString(string sku)
    {
        if(m_init)
        {
            // Returns the store's localized price; before initialization it returns the text None.
            return m_productDic[sku].metadata.localizedPriceString;
        }
        else
        {
            return "None";
        }
    }
    #endregion

    #region IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
        m_productDic = new Dictionary<string, Product>();
        foreach(var p in this.controller.products.all)
        {
            m_productDic.Add(p.definition.id, p);
        }
        m_init = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        m_init = false;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if(m_callback != null)
        {
            m_callback(false);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if(m_callback != null)
        {
			m_callback(true);
        }
        // Complete tells Unity IAP that the purchase has been processed and need not be held as
        // pending.
        return PurchaseProcessingResult.Complete;
    }
    #endregion
}
