/*
 * A ScriptableObject asset holding one integer setting, m_coinPerWatch, with no logic.
 */
using UnityEngine;

public class AdSettings : ScriptableObject
{
    public int m_coinPerWatch;
}
