/*
 * Loads the supply catalog and its maximum count from Resources and indexes the supplies by id.
 * LoadData must run before any getter, and no saved state is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreModel : IStoreModel, IBaseModel
{
    private List<SupplyInfo> m_supplyInfos;
    private Dictionary<string, SupplyInfo> m_supplyInfoDic;
    private int m_maxSupplyCount;

    public void LoadData()
    {
        SupplyInfoList list = Resources.Load<SupplyInfoList>("Setting/SupplyInfoList");
        m_supplyInfos = list.m_supplyList;
        m_maxSupplyCount = list.m_maxSupplyCount;
        m_supplyInfoDic = new Dictionary<string, SupplyInfo>();
        foreach(var item in m_supplyInfos)
        {
            // Dictionary.Add throws on a duplicate key, so each m_id in the asset must be unique.
            m_supplyInfoDic.Add(item.m_id, item);
        }
    }

    public void LoadSaver(SaveInfo saver)
    {

    }

    public int MAX_SUPPLY_COUNT
    {
        get{ return m_maxSupplyCount; }
    }

    public List<SupplyInfo> SUPPLY_INFO_LIST
    {
        get{ return m_supplyInfos; }
    }

    public SupplyInfo GetSupplyById(string id)
    {
        // An id that is not in the dictionary throws KeyNotFoundException rather than returning
        // null.
        return m_supplyInfoDic[id];
    }
}
