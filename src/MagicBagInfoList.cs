/*
 * ScriptableObject asset holding a list of MagicBagInfo magic bag levels.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicBagInfoList : ScriptableObject
{
    public List<MagicBagInfo> m_magicBagList;
}
