using UnityEngine;

/// <summary>
/// A hero's seat in the tavern; the flag marks the current hero.
/// </summary>
public class ItemTavernHero : MonoBehaviour
{
    public GameObject m_flagCurrent;
}
