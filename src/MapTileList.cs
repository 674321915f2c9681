/*
 * Builds a selectable list of brushes. LoadList destroys the earlier items, then adds a delete
 * item and one item per prefab path. Choosing an item highlights every item whose TILE equals the
 * chosen value, clears the highlight on the rest, and passes that value to the callback given to
 * LoadList, which is the only listener.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapTileList: MonoBehaviour
{
    public Transform m_container;
    public GameObject m_itemPrefab;

    public Color m_normalColor;
    public Color m_selectedColor;

    private List<string>    m_mapTilePathList;
    private System.Action<string> m_callback;

    private List<GameObject> m_itemList = new List<GameObject>();
    private List<ItemMapTile> m_itemMapTileList = new List<ItemMapTile>();

    internal void LoadList(List<string> mapTilePathList, System.Action<string> callback)
    {
        m_callback = callback;
        clear();
        m_mapTilePathList = mapTilePathList;
        // The first entry is the delete brush: it passes "" and clears the cell it paints.
        addItem().SetDelete(new System.Action<string>(onMapTileSelected));
        foreach (string path in m_mapTilePathList)
        {
            GameObject prefab = Resources.Load<GameObject>(MapBlockEditor.ToResourcesPath(path));
            // The label is the file name without its folder or extension, and the prefab is loaded
            // through its Resources path.
            addItem().SetTile(System.IO.Path.GetFileNameWithoutExtension(path), new System.Action<string>(onMapTileSelected), prefab);
        }
    }

    private ItemMapTile addItem()
    {
        GameObject go = Instantiate(m_itemPrefab, m_container);
        m_itemList.Add(go);
        ItemMapTile itemMapTile = go.GetComponent<ItemMapTile>();
        itemMapTile.SetColor(m_normalColor, m_selectedColor);
        itemMapTile.SetSelected(false);
        m_itemMapTileList.Add(itemMapTile);
        return itemMapTile;
    }

    public void UnSelectedAll()
    {
        foreach (ItemMapTile imt in m_itemMapTileList)
        {
            imt.SetSelected(false);
        }
    }

    private void onMapTileSelected(string tile)
    {
        Debug.Log(string.IsNullOrEmpty(tile) ? "None" : tile);

        foreach (ItemMapTile imt in m_itemMapTileList)
        {
            // Matching is by value, so two items with the same TILE both light up.
            if (imt.TILE == tile)
                imt.SetSelected(true);
            else
                imt.SetSelected(false);
        }

        if (m_callback != null)
            m_callback(tile);
    }

    private void clear()
    {
        foreach (GameObject go in m_itemList)
        {
            Destroy(go);
        }
        // Both lists are emptied together, so m_itemMapTileList never keeps components of
        // destroyed items.
        m_itemList.Clear();
        m_itemMapTileList.Clear();
    }
}
