/*
 * Loads in-app purchase definitions from the IapInfoList asset. It also indexes them by SKU, so
 * GetItemInfo is a dictionary lookup while ALL_IAP_ITEMS keeps the asset's order.
 */
using UnityEngine;
using System.Collections.Generic;

public class IapStoreModel : IIapStoreModel
{
    private List<IAPInfo> m_iapInfos;
    private Dictionary<string, IAPInfo> m_iapInfoDic;

    public void LoadData()
    {
        m_iapInfos = Resources.Load<IAPInfoList>("Setting/IapInfoList").m_iapList;
        m_iapInfoDic = new Dictionary<string, IAPInfo>();
        foreach (IAPInfo info in m_iapInfos)
        {
            // Add throws ArgumentException when two entries share a SKU, so SKUs must be unique in
            // the asset.
            m_iapInfoDic.Add(info.m_sku, info);
        }
    }

    public void LoadSaver(SaveInfo saver)
    {
    }

    public List<string> ALL_IAP_ITEMS
    {
        get
        {
            // Builds a new list on every read, so callers can change it without touching the
            // loaded data.
            List<string> skus = new List<string>();
            for (int i=0; i<m_iapInfos.Count; i++)
            {
                skus.Add(m_iapInfos[i].m_sku);
            }
            return skus;
        }
    }

    public IAPInfo GetItemInfo(string sku)
    {
        // An unknown SKU throws KeyNotFoundException.
        return m_iapInfoDic[sku];
    }
}
