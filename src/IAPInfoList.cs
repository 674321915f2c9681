/*
 * A ScriptableObject asset holding the list of IAPInfo products, with no logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPInfoList : ScriptableObject
{
    public List<IAPInfo> m_iapList;
}
