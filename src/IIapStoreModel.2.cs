using System.Collections.Generic;

public interface IIapStoreModel : IBaseModel
{
    List<string> ALL_IAP_ITEMS { get; }
    IAPInfo GetItemInfo(string sku);
}
