using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of heart slots: the first ones full, the last ones empty, the slots past the count hidden.
/// </summary>
public class ItemHeart : MonoBehaviour
{
    public List<Image> m_hearts;
    public Sprite m_heartFull;
    public Sprite m_heartEmpty;

    public void SetHeartCount(int count, int emptyCount) {
        for (int i = 0; i < m_hearts.Count; ++i) {
            Image heart = m_hearts[i];
            heart.gameObject.SetActive(i < count);
            heart.sprite = i < count - emptyCount ? m_heartFull : m_heartEmpty;
        }
    }
}
