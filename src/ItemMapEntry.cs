using UnityEngine;

/// <summary>
/// A level's entry on the road map, showing one of its three states.
/// </summary>
public class ItemMapEntry : MonoBehaviour
{
    public GameObject m_flagComingSoon;
    public GameObject m_flagLocked;
    public GameObject m_flagUnlocked;

    public void SetComingSoon() {
        show(m_flagComingSoon);
    }

    public void SetUnlocked() {
        show(m_flagUnlocked);
    }

    public void SetLocked() {
        show(m_flagLocked);
    }

    void show(GameObject flag) {
        m_flagComingSoon.SetActive(flag == m_flagComingSoon);
        m_flagLocked.SetActive(flag == m_flagLocked);
        m_flagUnlocked.SetActive(flag == m_flagUnlocked);
    }
}
