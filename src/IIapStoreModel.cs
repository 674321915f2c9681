/*
 * Contract for listing in-app purchase SKUs and looking up each SKU's info.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IIapStoreModel : IBaseModel
{
    List<string> ALL_IAP_ITEMS { get; }

    IAPInfo GetItemInfo(string sku);
}
