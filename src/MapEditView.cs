/*
 * A grid map editor. OpenMap loads a MapBlock from Resources, or builds a blank one, then spawns
 * one GameObject per cell on each of three layers (tile, decoration, static object) under
 * m_mapContainer. The scroll wheel scales the container, the drag handlers pan it, and onClick
 * turns the pointer into a cell and paints it with the active brush. Each layer's set method keeps
 * its GameObject array and the MapBlock's string array in step at index y*width+x. SaveCurrentMap
 * writes the map as JSON back to the path it was opened from.
 */
using UnityEngine;

public class MapEditView : MonoBehaviour
{
    /// <summary>
    /// Cell (x,y) sits at (x*140, y*140) in the container's local space.
    /// </summary>
    public const float TILE_SIZE = 140f;

    /// <summary>
    /// These set the array lengths and the click bounds. A loaded MapBlock's own width and height
    /// are never read, so its arrays must hold at least m_mapWidth*m_mapHeight entries.
    /// </summary>
    public int m_mapWidth;
    public int m_mapHeight;
    public Transform m_mapContainer;
    public Camera m_camera;

    public GameObject m_blackPlaceHolder;

    private MapBlock    m_curMap = null;
    private string      m_mapPath = null;

    private string      m_curTileBrush = null;
    private string      m_curTileDecoBrush = null;
    private string      m_curStaticObjBrush = null;

    // Map Objects
    private GameObject[] m_tileGOList;
    private GameObject[] m_tileDecoGOList;
    private GameObject[] m_staticObjGOList;

    /// <summary>
    /// True from onBeginDrag to onEndDrag, so onClick ignores a click that ends a pan.
    /// </summary>
    private bool m_inDrag = false;
    private Vector3 m_startPos;
    private Vector3 m_mapStartPos;

    private void Update()
    {
        float scrollDelta = Input.GetAxis("Mouse ScrollWheel");
        // The wheel delta is added straight to the uniform scale, which is then clamped to 0.5–1.
        // For example, 0.6 with a delta of -0.2 gives 0.4, which is raised to 0.5.
        if(Mathf.Abs(scrollDelta) > float.Epsilon)
        {
            float curScale = m_mapContainer.localScale.x;

            curScale += scrollDelta;

            if (curScale > 1f)
                curScale = 1f;
            if (curScale < 0.5f)
                curScale = 0.5f;

            m_mapContainer.localScale = new Vector3(curScale, curScale, curScale);
        }
    }

    public void onBeginDrag()
    {
        // Record Start position
        m_inDrag = true;

        Vector3 screenPoint = m_camera.ScreenToWorldPoint(Input.mousePosition);
        // The pointer is stored in this view's local space together with the container's start
        // position, so onDrag can move the container by exactly the pointer's offset.
        m_startPos = transform.worldToLocalMatrix.MultiplyPoint(screenPoint);
        m_mapStartPos = m_mapContainer.transform.localPosition;
    }

    public void onDrag()
    {
        Vector3 screenPoint = m_camera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 curPos = transform.worldToLocalMatrix.MultiplyPoint(screenPoint);

        m_mapContainer.transform.localPosition = m_mapStartPos + (curPos - m_startPos);
    }

    public void onEndDrag()
    {
        m_inDrag = false;
    }

    public void onClick()
    {
        // Escape when no brush choosen
        if (m_curTileBrush == null && m_curStaticObjBrush == null && m_curTileDecoBrush == null)
            return;

        // Escape when dragging or no map
        if (m_inDrag || m_curMap == null)
            return;

        Vector3 screenPoint = m_camera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 mapPoint = m_mapContainer.worldToLocalMatrix.MultiplyPoint(screenPoint);

        // x rounds to the nearest cell but y floors. A local point (200, 200) gives x=1 and y=1. A
        // point with x=-60 gives -0.43, which rounds to 0 and stays in bounds.
        int x = Mathf.RoundToInt(mapPoint.x / TILE_SIZE);
        int y = Mathf.FloorToInt(mapPoint.y / TILE_SIZE);

        if(x >= 0 && y >= 0 && x < m_mapWidth && y < m_mapHeight)
        {
            // One click paints only one layer, checked in order: tile, then decoration, then
            // static object.
            if(m_curTileBrush != null)
                setTile(x, y, m_curTileBrush, false);
            else if(m_curTileDecoBrush != null)
                setTileDeco(x, y, m_curTileDecoBrush, false);
            else if(m_curStaticObjBrush != null)
                setStaticObject(x, y, m_curStaticObjBrush, false);
        }
    }

    // --------
    // Interface
    public void OpenMap(string mapPath)
    {
        clear();
        // The path is set before any loading because createBlankMap takes the map name from it.
        m_mapPath = mapPath;
        m_curMap = Resources.Load<MapBlock>(MapBlockEditor.ToResourcesPath(mapPath));
        if (m_curMap == null)
        {
            m_curMap = ScriptableObject.CreateInstance<MapBlock>();
            createBlankMap();
        }
        // Every cell is drawn with force true, so a fresh map still gets its placeholder objects.
        m_tileGOList = new GameObject[m_mapWidth * m_mapHeight];
        m_tileDecoGOList = new GameObject[m_mapWidth * m_mapHeight];
        m_staticObjGOList = new GameObject[m_mapWidth * m_mapHeight];
        for (int y = 0; y < m_mapHeight; y++)
        {
            for (int x = 0; x < m_mapWidth; x++)
            {
                int index = y * m_mapWidth + x;
                setTile(x, y, m_curMap.m_tiles[index], true);
                setTileDeco(x, y, m_curMap.m_tileDecos[index], true);
                setStaticObject(x, y, m_curMap.m_staticObjects[index], true);
            }
        }
    }

    public void SetTileBrush(string brush)
    {
        m_curTileBrush = brush;
    }

    public void SetTileDecoBrush(string brush)
    {
        m_curTileDecoBrush = brush;
    }

    public void SetStaticObjBrush(string brush)
    {
        m_curStaticObjBrush = brush;
    }

    // Map
    public void SaveCurrentMap()
    {
        // The file is written to m_mapPath as given, not to the Resources path used for loading.
        System.IO.File.WriteAllText(m_mapPath, JsonUtility.ToJson(m_curMap, true));
    }

    // --------

    private void createBlankMap()
    {
        // Create Blank Map
        m_curMap.m_width = m_mapWidth;
        m_curMap.m_height = m_mapHeight;

        // For example, "a/b/block1" gives the name "block1".
        string[] pathPart = m_mapPath.Split('/');
        m_curMap.m_name = pathPart[pathPart.Length - 1];

        m_curMap.m_tiles = new string[m_mapWidth * m_mapHeight];
        m_curMap.m_tileDecos = new string[m_mapWidth * m_mapHeight];
        m_curMap.m_staticObjects = new string[m_mapWidth * m_mapHeight];
        // All layers start as empty strings. These show as the placeholder tile, with no
        // decoration and no object.
        for (int y = 0; y < m_mapWidth * m_mapHeight; y++)
        {
            m_curMap.m_tiles[y] = "";
            m_curMap.m_tileDecos[y] = "";
            m_curMap.m_staticObjects[y] = "";
        }
    }

    private void setTile(int x, int y, string tile, bool force)
    {
        int index = y * m_mapWidth + x;

        // Unless forced, painting the value a cell already holds does nothing, so repeated clicks
        // don't respawn its object.
        if (!force && m_curMap.m_tiles[index] == tile)
            return;

        GameObject newTileGO = null;
        // An empty tile still gets m_blackPlaceHolder so the cell stays visible. The decoration
        // and object layers leave empty cells with no object.
        if (string.IsNullOrEmpty(tile))
            newTileGO = Instantiate(m_blackPlaceHolder, m_mapContainer);
        else
        {
            newTileGO = Instantiate(Resources.Load("Map/Tile/" + tile), m_mapContainer) as GameObject;
            // Tiles sort at -41-y, decorations at -21-y and static objects at -1-y. Higher rows
            // therefore draw behind lower ones, and while y stays under 20 each layer sits below
            // the next. For example, row 3 gives -44, -24 and -4.
            newTileGO.GetComponent<SpriteRenderer>().sortingOrder = -1 - y - 40;
        }

        GameObject curTileGO = m_tileGOList[index];
        if(curTileGO != null)
        {
            // The old object is removed at once, before the new one takes its slot.
            DestroyImmediate(curTileGO);
        }

        m_tileGOList[index] = newTileGO;
        m_curMap.m_tiles[index] = tile;

        newTileGO.transform.localPosition = new Vector2(x * TILE_SIZE, y * TILE_SIZE);
    }

    private void setTileDeco(int x, int y, string tileDeco, bool force)
    {
        int index = y * m_mapWidth + x;

        if (!force && m_curMap.m_tileDecos[index] == tileDeco)
            return;

        GameObject newTileGO = null;
        if (!string.IsNullOrEmpty(tileDeco))
        {
            newTileGO = Instantiate(Resources.Load("Map/TileDeco/" + tileDeco), m_mapContainer) as GameObject;
            newTileGO.GetComponent<SpriteRenderer>().sortingOrder = -1 - y - 20;

            newTileGO.transform.localPosition = new Vector2(x * TILE_SIZE, y * TILE_SIZE);
        }

        GameObject curTileGO = m_tileDecoGOList[index];
        if (curTileGO != null)
        {
            DestroyImmediate(curTileGO);
        }

        m_tileDecoGOList[index] = newTileGO;
        m_curMap.m_tileDecos[index] = tileDeco;
    }

    private void setStaticObject(int x, int y, string staticObject, bool force)
    {
        int index = y * m_mapWidth + x;

        if (!force && m_curMap.m_staticObjects[index] == staticObject)
            return;

        GameObject newTileGO = null;
        if (!string.IsNullOrEmpty(staticObject))
        {
            newTileGO = Instantiate(Resources.Load("Map/StaticObject/" + staticObject), m_mapContainer) as GameObject;

            // A static object without a SpriteRenderer must carry a BaseMapObject, which receives
            // the depth instead.
            SpriteRenderer sr = newTileGO.GetComponent<SpriteRenderer>();
            if (sr != null)
                sr.sortingOrder = -1 - y;
            else
                newTileGO.GetComponent<BaseMapObject>().SetDepth(-1 - y);

            newTileGO.transform.localPosition = new Vector2(x * TILE_SIZE, y * TILE_SIZE);
        }

        GameObject curTileGO = m_staticObjGOList[index];
        if (curTileGO != null)
        {
            DestroyImmediate(curTileGO);
        }

        m_staticObjGOList[index] = newTileGO;
        m_curMap.m_staticObjects[index] = staticObject;
    }

    private void clear()
    {
        if (m_tileGOList != null)
        {
            foreach (GameObject go in m_tileGOList)
            {
                if (go != null)
                {
                    // Destroy takes effect at the end of the frame, while the set methods use
                    // DestroyImmediate.
                    Destroy(go);
                }
            }
        }

        if (m_tileDecoGOList != null)
        {
            foreach (GameObject go in m_tileDecoGOList)
            {
                if (go != null)
                {
                    Destroy(go);
                }
            }
        }

        if (m_staticObjGOList != null)
        {
            foreach (GameObject go in m_staticObjGOList)
            {
                if (go != null)
                {
                    Destroy(go);
                }
            }
        }

        // The GameObject arrays are left as they are, and OpenMap replaces them straight after.
        m_curMap = null;
    }
}
