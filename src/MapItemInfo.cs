using UnityEngine;

/// <summary>
/// A collection item, found in the level it names.
/// </summary>
[System.Serializable]
public class MapItemInfo
{
    public string id;
    public string level;
    public Sprite icon;
}
