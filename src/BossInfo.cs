/*
 * Serializable data holding two sprites per boss entry: hint image and in-game icon.
 */
using UnityEngine;

[System.Serializable]
public class BossInfo
{
    public Sprite m_hintImg;
    public Sprite m_iconInGame;
}
