/*
 * Builds one slice of the map from a MapBlock. Pooled tiles, tile decorations and static objects
 * are placed at 140 units per cell, and the slice itself sits at index × 10 cells along x. Static
 * objects from the block data are stored under block-local "x_y" keys. UpdateBlock ticks them, and
 * IsBlock, MoveTend and GetStaticObject look them up by global cell. Every other created object is
 * only kept so that Clean can return it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapBlockInst : BaseMapObject
{
    private MapBlock m_mapBlock;
    private List<GameObject> m_goList = new List<GameObject>();
    private Dictionary<string, StaticObject> m_staticObjects = new Dictionary<string, StaticObject>();
    private int m_index;

    /// <summary>
    /// fillItems may be null, and then no filler is placed above or below the playable rows. Block
    /// index 2 is placed at local x 2800 (2 × 10 × 140).
    /// </summary>
    public static MapBlockInst Create(MapBlock mb, List<string> fillItems, Transform parent, int index)
    {
        var go = GameObjectPool.Instance.CreateGO("Map/MapBlockInst", parent);
        var mapBlockInst = go.GetComponent<MapBlockInst>();
        mapBlockInst.setMapBlock(mb, index);
        if (fillItems != null)
        {
            mapBlockInst.setFilledItems(fillItems);
        }

        go.transform.localPosition = new Vector3(index * 10 * 140f, 0);

        return mapBlockInst;
    }

    public void UpdateBlock(float deltaTime)
    {
        // Keys are gathered first and removed after the loop, because removing from a Dictionary
        // while enumerating its keys throws.
        var removeKeys = new List<string>();
        foreach (string key in m_staticObjects.Keys)
        {
            if (!m_staticObjects[key].onUpdate(deltaTime))
            {
                removeKeys.Add(key);
            }
        }

        foreach (string key in removeKeys)
        {
            GameObjectPool.Instance.DestroyGO(m_staticObjects[key].gameObject);
            m_staticObjects.Remove(key);
        }
    }

	/// <summary>
	/// x is a global column. Rows outside 0..10 always count as blocked. Inside that band, a cell
	/// blocks only when its stored static object has m_obstacle set.
	/// </summary>
	public bool IsBlock(int x, int y)
    {
        if (y < 0 || y >= 11)
        {
            return true;
        }

        var so = GetStaticObject(x, y);
        if (so != null && so.m_obstacle)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Rows outside 0..10, and cells without a stored static object, are ignored.
    /// </summary>
    public void MoveTend(int x, int y)
    {
        if (y < 0 || y >= 11)
        {
            return;
        }

        var so = GetStaticObject(x, y);
        if (so != null)
        {
            so.onTend();
        }
    }

    /// <summary>
    /// Converts the global column to the block-local column used in the keys. In block 3, global
    /// cell (34, 5) looks up "4_5". A cell with no stored key, such as a column from another block,
    /// returns null.
    /// </summary>
    public StaticObject GetStaticObject(int x, int y)
    {
        int blockOffX = x - (m_index * 10);
        int blockOffY = y;
        string key = blockOffX + "_" + blockOffY;
        return m_staticObjects.ContainsKey(key) ? m_staticObjects[key] : null;
    }

    /// <summary>
    /// Tiles, decorations and filler from m_goList, and every stored static object, go back to the
    /// pool. Both collections are then emptied, so the instance can be filled again.
    /// </summary>
    public void Clean()
    {
        foreach (var go in m_goList)
        {
            GameObjectPool.Instance.DestroyGO(go);
        }

        foreach (var staticObject in m_staticObjects.Values)
        {
            GameObjectPool.Instance.DestroyGO(staticObject.gameObject);
        }

        m_staticObjects.Clear();
        m_goList.Clear();
    }

    #region Private functions

    /// <summary>
    /// Cell data is stored row by row, with cell (i, j) at j × m_width + i. In a 10-wide block,
    /// cell (3, 2) reads index 23. All three arrays are read at that same index, and null or empty
    /// entries create nothing.
    /// </summary>
    private void setMapBlock(MapBlock mb, int index)
    {
        m_mapBlock = mb;
        m_index = index;

        for (int i = 0; i < mb.m_width; ++i)
        {
            for (int j = 0; j < mb.m_height; ++j)
            {
                int idx = j * mb.m_width + i;

                string tile = m_mapBlock.m_tiles[idx];
                string tileDeco = m_mapBlock.m_tileDecos[idx];
                string staticObject = m_mapBlock.m_staticObjects[idx];

				if (!string.IsNullOrEmpty(tile))
                {
                    setTile(tile, i, j);
                }
                if (!string.IsNullOrEmpty(tileDeco))
                {
                    setTileDeco(tileDeco, i, j);
                }
                if (!string.IsNullOrEmpty(staticObject))
                {
                    setStaticObject(staticObject, i, j, true);
                }
            }
        }
    }

    /// <summary>
    /// Fills three rows below and three rows above the playable 0..10 band. These objects are not
    /// added to m_staticObjects, so they are never updated or hit-tested; m_goList holds them, so
    /// Clean returns them to the pool.
    /// </summary>
    private void setFilledItems(List<string> fillItems)
    {
        int[] yList = { -1, -2, -3, 11, 12, 13 };
        for (int i = 0; i < 10; ++i)
        {
            for (int j = 0; j < yList.Length; j++)
            {
                // There are 60 filler cells, 10 columns × 6 rows, and each picks a random entry.
                // Random.Range with int arguments excludes the upper bound, so fillItems must hold
                // at least one name.
                setStaticObject(fillItems[Random.Range(0, fillItems.Count)], i, yList[j], false);
            }
        }
    }

    private void setTile(string tile, int x, int y)
    {
        var go = GameObjectPool.Instance.CreateGO("Map/Tile/" + tile, transform);
        var mapObj = go.GetComponent<BaseMapObject>();
        go.transform.localPosition = new Vector3(x * 140f, y * 140f, 0);
        // Tiles get order -22 - y and decorations -11 - y. For rows 0..10, every decoration draws
        // above every tile, and within each layer a lower row draws above a higher one.
        mapObj.SetDepth(-22 - y);
        m_goList.Add(go);
    }

    private void setTileDeco(string tileDeco, int x, int y)
    {
        var go = GameObjectPool.Instance.CreateGO("Map/TileDeco/" + tileDeco, transform);
        var mapObj = go.GetComponent<BaseMapObject>();
        go.transform.localPosition = new Vector3(x * 140f, y * 140f, 0);
        mapObj.SetDepth(-11 - y);
        m_goList.Add(go);
    }

    private void setStaticObject(string staticObject, int x, int y, bool addToDic)
    {
        var go = GameObjectPool.Instance.CreateGO("Map/StaticObject/" + staticObject, transform);
        var staticObj = go.GetComponent<StaticObject>();
        // The object's own position is the global cell, the column plus index × 10. Its scene
        // position stays local to this block's transform.
        staticObj.SetPosition(x + (m_index * 10), y);
        go.transform.localPosition = new Vector3(x * 140f, y * 140f, 0);

        if (staticObj.m_onGround)
        {
            staticObj.SetDepth(GameUtils.GetGroundItemDisplayOrder(y));
        }
        else
        {
            staticObj.SetDepth(GameUtils.GetNormalItemDisplayOrder(y));
        }

        // Only objects from the block data are stored in the dictionary. A second object with the
        // same "x_y" key would make Dictionary.Add throw.
        if (addToDic)
        {
            m_staticObjects.Add(x + "_" + y, staticObj);
        }
        else
        {
            m_goList.Add(go);
        }
    }
    #endregion
}
