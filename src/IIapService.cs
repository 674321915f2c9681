/*
 * In-app purchase contract: SKU purchases with a bool callback, store setup, restore and price
 * strings.
 */
using System;

public interface IIapService : IBaseService
{
    void PurchaseItem(string sku, Action<bool> callback);
    void InitIap(IIapStoreModel modelStore);
    void RestoreIAP();
    string GetPriceString(string sku);
}
