/*
 * Tween components built on UITweener drive a RectTransform size, a Slider value, a SpriteRenderer
 * size or a shader float, and one only waits to fire a finish callback; the rest is the UI of a
 * map-block editor. Each tweener's OnUpdate maps a 0–1 factor onto a value between from and to,
 * and each static Begin fetches the component through UITweener.Begin, takes the current value as
 * the start and stores the target. MapBlockEditor lists .json files from four folders at Awake and
 * hands each list, with its own callback, to a list view. A brush pick passes null for the other
 * two brush kinds and clears their lists' selection. MapBlockList builds one ItemMapBlock row per
 * path, highlights the clicked row and forwards its path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tween the object's size.
/// </summary>

[AddComponentMenu("Tween/Tween Size")]
public class TweenSize : UITweener
{
	/// <summary>
	/// Start and end sizes; OnUpdate blends linearly between them.
	/// </summary>
	public Vector2 from;
	public Vector2 to;

	/// <summary>
	/// Filled on first use of cachedTransform, so GetComponent runs once per component.
	/// </summary>
	RectTransform mTrans;

	/// <summary>
	/// Cached RectTransform
	/// </summary>

	public RectTransform cachedTransform
	{
		get
		{
			if (mTrans == null) mTrans = GetComponent<RectTransform>();
			return mTrans;
		}
	}

	/// <summary>
	/// Declared as Vector3 though sizeDelta is a Vector2: reading gives z = 0 and writing drops z.
	/// </summary>
	public Vector3 value
	{
		get
		{
			return cachedTransform.sizeDelta;
		}
		set
		{
			cachedTransform.sizeDelta = value;
		}
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected  override void OnUpdate (float factor, bool isFinished) { value = Vector2.Lerp(from, to, factor); }

	/// <summary>
	/// Returns this so a call can be chained after Begin.
	/// </summary>
	public TweenSize From(Vector2 f)
	{
		from = f;
		return this;
	}

	/// <summary>
	/// Starts from the current sizeDelta, so the tween moves from where the object is now. With
	/// duration 0, e.g. Begin(go, 0, (100, 50)), Sample(1, true) sets the size to (100, 50) at once
	/// and the component is disabled.
	/// </summary>
	static public TweenSize Begin (GameObject go, float duration, Vector2 size)
	{
		TweenSize comp = UITweener.Begin<TweenSize>(go, duration);
		comp.from = comp.value;
		comp.to = size;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	[ContextMenu("Set 'From' to current value")]
	public override void SetStartToCurrentValue () { from = value; }

	[ContextMenu("Set 'To' to current value")]
	public override void SetEndToCurrentValue () { to = value; }
}
/// <summary>
/// Guarantees the Slider that MySlider looks up lazily.
/// </summary>
[RequireComponent(typeof(Slider))]
[AddComponentMenu("Tween/Tween Slider")]
public class TweenSlider : UITweener
{
	public float from;
	public float to = 1f;
	private Slider m_slider;
	private Slider MySlider
	{
		get
		{
			if (m_slider == null) m_slider = gameObject.GetComponent<Slider>();
			return m_slider;
		}
	}

	public float value { get { return MySlider.value; } set { MySlider.value = value; } }

	/// <summary>
	/// Linear blend: from 0.2, to 1, factor 0.5 gives 0.2·0.5 + 1·0.5 = 0.6; Slider.value then
	/// clamps to the slider's own min and max.
	/// </summary>
	protected  override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	/// <summary>
	/// Same pattern as TweenSize.Begin: the current slider value is the start, and a zero or
	/// negative duration applies the target at once and disables the tween.
	/// </summary>
	static public TweenSlider Begin (GameObject go, float duration, float value)
	{
		TweenSlider comp = UITweener.Begin<TweenSlider>(go, duration);
		comp.from = comp.value;
		comp.to = value;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
[RequireComponent(typeof(SpriteRenderer))]
[AddComponentMenu("Tween/Tween Sprite Size")]
public class TweenSpriteSize : UITweener
{
	public Vector2 from = new Vector2(0f, 0f);
	public Vector2 to = new Vector2(1f, 1f);
	private SpriteRenderer m_spriteRenderer;
	/// <summary>
	/// Each access runs Init; with no SpriteRenderer the getter returns Vector2.zero and the setter
	/// does nothing.
	/// </summary>
	public Vector2 value { get{
			Init();
			if (m_spriteRenderer != null)
			{
				return m_spriteRenderer.size;
			}
			return Vector2.zero;
		} set{
			Init();
			if (m_spriteRenderer != null)
			{
				m_spriteRenderer.size = value;
			}
		} }

	/// <summary>
	/// Looks the renderer up once; if it is still missing, logs an error and disables the component
	/// so the tween stops updating.
	/// </summary>
	private void Init()
	{
		if (m_spriteRenderer == null) m_spriteRenderer = GetComponent<SpriteRenderer>();
		if (m_spriteRenderer == null)
		{
			Debug.LogError("TweenSpriteSize needs an SpriteRenderer to work with", this);
			enabled = false;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Vector2.Lerp(from, to, factor);
	}

	/// <summary>
	/// The current sprite size becomes the start, so the tween continues from whatever size is
	/// shown.
	/// </summary>
	static public TweenSpriteSize Begin (GameObject go, float duration, Vector2 targetSize)
	{
		TweenSpriteSize comp = UITweener.Begin<TweenSpriteSize>(go, duration);
		comp.from = comp.value;
		comp.to = targetSize;
		return comp;
	}
}
/// <summary>
/// OnUpdate is empty, so only the tween's timing and its finish callback have any effect.
/// </summary>
[AddComponentMenu("Tween/Tween Timer")]
public class TweenTimer : UITweener
{
	protected override void OnUpdate(float factor, bool isFinished) { }

	static public TweenTimer Begin(GameObject go, float duration, System.Action callback)
	{
		TweenTimer comp = UITweener.Begin<TweenTimer>(go, duration);
		// Assignment replaces whatever onFinished held before, so one callback runs per Begin.
		comp.onFinished = callback;
		return comp;
	}
}
[AddComponentMenu("Tween/Tween White")]
public class TweenWhite : UITweener
{
	public float from;
	public float to = 1f;
	private SpriteRenderer m_spriteRenderer;
	/// <summary>
	/// Holds the last value written, because the getter returns this field rather than reading the
	/// shader property back.
	/// </summary>
	private float m_factor;

	public float value
	{
		get
		{
			Init();
			return m_factor;
		}
		set
		{
			Init();
			m_factor = value;
			if(m_spriteRenderer != null)
            {
				// Renderer.material gives this renderer its own material instance, so other
				// sprites sharing the material keep their factor.
				m_spriteRenderer.material.SetFloat("_WhiteFactor", m_factor);
			}
		}
	}

	private void Init()
	{
		if (m_spriteRenderer == null) m_spriteRenderer = GetComponent<SpriteRenderer>();
		if (m_spriteRenderer == null)
		{
			Debug.LogError("TweenColor needs an Graphic or CanvasGroup to work with", this);
			enabled = false;
		}
	}

	/// <summary>
	/// Mathf.Lerp clamps the factor to 0..1: from 0, to 1, factor 0.25 gives 0.25.
	/// </summary>
	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public TweenWhite From (float c) { from = c; return this; }

	static public TweenWhite Begin (GameObject go, float duration, float targetFactor)
	{
		TweenWhite comp = UITweener.Begin<TweenWhite>(go, duration);
		comp.from = comp.value;
		comp.to = targetFactor;
		return comp;
	}

	public override void SetStartToCurrentValue () { from = value; }
	public override void SetEndToCurrentValue () { to = value; }
}



public static class Utils
{
	/// <summary>
	/// Calls to Log, including evaluation of their arguments, are compiled out unless the LOG_INFO
	/// symbol is defined.
	/// </summary>
	[System.Diagnostics.Conditional("LOG_INFO")]
	public static void Log(string log)
	{
		Debug.Log(log);
	}
}

public class ItemMapBlock : MonoBehaviour
{
	public GameObject m_flagSelected;
	public Text m_txtName;
	private Action<string> m_callback;
	private string m_path;

	/// <summary>
	/// The label is the last '/' segment cut at its first dot: "Map/MapBlock/Town.json" gives
	/// "Town", and "a.b.json" gives "a".
	/// </summary>
	public void SetMapBlock(string path, Action<string> callback)
    {
		m_callback = callback;
		m_path = path;
		string[] strs = path.Split('/');
		string name = strs[strs.Length - 1];
		m_txtName.text = name.Split('.')[0];
	}

	public string PATH
    {
		get
        {
			return m_path;
        }
    }

	/// <summary>
	/// Write-only; it just shows or hides the selection marker.
	/// </summary>
	public bool SELECTED
    {
		set
        {
			m_flagSelected.SetActive(value);
        }
    }

	/// <summary>
	/// Hands the stored path to the owner's callback; nothing happens if SetMapBlock has not run.
	/// </summary>
	public void onClick()
    {
		if (m_callback != null)
		{
			m_callback(m_path);
		}
	}
}

public class ItemMapTile : MonoBehaviour
{
	public Image m_bg;
	public GameObject m_labelDelete;
	public GameObject m_iconItem;
	public Text m_txtDesc;
	private Action<string> m_callback;
	private string m_tile;
	private Color m_normalColor;
	private Color m_selectedColor;

	/// <summary>
	/// Must run before SetSelected; otherwise both colors are the default all-zero Color.
	/// </summary>
	public void SetColor(Color normalColor, Color selectColor)
    {
		m_normalColor = normalColor;
		m_selectedColor = selectColor;
	}

	public void SetSelected(bool selected)
    {
		if(selected)
        {
			m_bg.color = m_selectedColor;
        }
		else
        {
			m_bg.color = m_normalColor;
		}
    }

	/// <summary>
	/// Turns the entry into a delete button: the tile string is empty, so a click passes "" to the
	/// callback.
	/// </summary>
	public void SetDelete(Action<string> callback)
    {
		m_callback = callback;
		m_tile = "";
		m_labelDelete.SetActive(true);
		m_iconItem.SetActive(false);
		m_txtDesc.gameObject.SetActive(false);
	}

	public string TILE
    {
		get
        {
			return m_tile;
        }
    }

	/// <summary>
	/// A prefab with a SpriteRenderer shows its sprite as the icon; one without shows its name as
	/// text. The last line sets the icon's visibility for both cases.
	/// </summary>
	public void SetTile(string tile, Action<string> callback, GameObject prefab)
	{
		m_callback = callback;
		m_tile = tile;
		SpriteRenderer spriteRenderer = prefab.GetComponent<SpriteRenderer>();
		if(spriteRenderer != null)
        {
			m_iconItem.GetComponent<Image>().sprite = spriteRenderer.sprite;
			m_txtDesc.gameObject.SetActive(false);
		}
		else
        {
			m_iconItem.SetActive(false);
			m_txtDesc.gameObject.SetActive(true);
			m_txtDesc.text = prefab.name;
		}
		m_labelDelete.SetActive(false);
		m_iconItem.SetActive(spriteRenderer != null);
	}

	public void onClick()
	{
		if (m_callback != null)
		{
			m_callback(m_tile);
		}
	}
}

public class MapBlockEditor : MonoBehaviour
{
	/// <summary>
	/// Written with backslashes; listFiles converts them to the platform separator.
	/// </summary>
	public const string MAP_BLOCK_PATH = @"Assets\Game\Resources\Map\MapBlock";
	public const string MAP_TILE_PATH = @"Assets\Game\Resources\Map\Tile";
	public const string MAP_TILE_DECO_PATH = @"Assets\Game\Resources\Map\TileDeco";
	public const string MAP_STATIC_OBJ_PATH = @"Assets\Game\Resources\Map\StaticObject";
	public MapBlockList m_mapBlockList;
	public MapTileList m_mapTileList;
	public MapTileList m_mapTileDecoList;
	public MapTileList m_mapStaticObjList;
	public MapEditView m_mapEditView;
	
    private List<string> m_mapBlockPathList;
	private List<string> m_mapTilePathList;
	private List<string> m_mapTileDecoPathList;
	private List<string> m_mapStaticObjPathList;

	/// <summary>
	/// The four path lists must be filled before LoadList reads them, hence this order.
	/// </summary>
	private void Awake()
    {
		loadMapBlocks();
		loadTiles();
		loadTileDecos();
		loadStaticObjects();
		m_mapBlockList.LoadList(m_mapBlockPathList, new Action<string>(onShowMap));
		m_mapTileList.LoadList(m_mapTilePathList, new Action<string>(onSetTile));
		m_mapTileDecoList.LoadList(m_mapTileDecoPathList, new Action<string>(onSetTileDeco));
		m_mapStaticObjList.LoadList(m_mapStaticObjPathList, new Action<string>(onSetStaticObject));
	}

	private void Update()
    {
		// F3 saves the open map and logs a confirmation.
		if(Input.GetKeyDown(KeyCode.F3))
        {
			m_mapEditView.SaveCurrentMap();
			Debug.Log("Saved");
		}
	}

	private void onShowMap(string path)
    {
		m_mapEditView.OpenMap(path);
	}

	/// <summary>
	/// Picking a tile passes null for the deco and static-object brushes and clears those two
	/// lists' highlight.
	/// </summary>
	private void onSetTile(string brush)
    {
		m_mapEditView.SetTileBrush(brush);
		m_mapEditView.SetStaticObjBrush(null);
		m_mapEditView.SetTileDecoBrush(null);
		m_mapStaticObjList.UnSelectedAll();
		m_mapTileDecoList.UnSelectedAll();
	}

	private void onSetTileDeco(string brush)
    {
		m_mapEditView.SetTileDecoBrush(brush);
		m_mapEditView.SetStaticObjBrush(null);
		m_mapEditView.SetTileBrush(null);
		m_mapStaticObjList.UnSelectedAll();
		m_mapTileList.UnSelectedAll();
	}

	private void onSetStaticObject(string brush)
    {
		m_mapEditView.SetStaticObjBrush(brush);
		m_mapEditView.SetTileBrush(null);
		m_mapEditView.SetTileDecoBrush(null);
		m_mapTileList.UnSelectedAll();
		m_mapTileDecoList.UnSelectedAll();
	}

	private void loadMapBlocks()
    {
		m_mapBlockPathList = listFiles(MAP_BLOCK_PATH);
	}
	private void loadTiles()
    {
		m_mapTilePathList = listFiles(MAP_TILE_PATH);
	}

	private void loadTileDecos()
    {
		m_mapTileDecoPathList = listFiles(MAP_TILE_DECO_PATH);
	}

	private void loadStaticObjects()
    {
		m_mapStaticObjPathList = listFiles(MAP_STATIC_OBJ_PATH);
	}

	/// <summary>
	/// The data files under a folder of the project, sorted by name.
	/// </summary>
	private List<string> listFiles(string folder)
	{
		// Only the folder itself is searched, not subfolders; the ordinal sort gives the same
		// order on every machine and culture.
		List<string> paths = new List<string>(Directory.GetFiles(folder.Replace('\\', Path.DirectorySeparatorChar), "*.json"));
		paths.Sort(StringComparer.Ordinal);
		return paths;
	}

	/// <summary>
	/// The Resources path of a data file: "Assets/Game/Resources/Map/Tile/Floor.json" gives "Map/Tile/Floor".
	/// </summary>
	public static string ToResourcesPath(string filePath)
	{
		// "Assets\Game\Resources\Map\Tile\Floor.json" becomes ".../Resources/Map/Tile/Floor.json",
		// then "Map/Tile/Floor.json", then the 5-character ".json" is cut to give
		// "Map/Tile/Floor".
		string path = filePath.Replace('\\', '/');
		path = path.Substring(path.IndexOf("Resources/") + "Resources/".Length);
		return path.Substring(0, path.Length - Path.GetExtension(path).Length);
	}
}

public class MapBlockList : MonoBehaviour
{
	public Transform m_container;
	public GameObject m_itemPrefab;
	private List<GameObject> m_itemList = new List<GameObject>();

    private List<string> m_mapBlockPathList;
	private Action<string> m_callback;

	/// <summary>
	/// Old rows are destroyed first, so calling this again replaces the list. Rows report to
	/// onMapBlockSelected rather than to the caller directly, so the highlight updates before the
	/// path is forwarded.
	/// </summary>
	internal void LoadList(List<string> mapBlockPathList, Action<string> callback)
	{
		m_callback = callback;
		clear();
		m_mapBlockPathList = mapBlockPathList;
		int count = m_mapBlockPathList.Count;
		for (int i = 0; i < count; i++)
		{
			GameObject go = Instantiate(m_itemPrefab, m_container);
			m_itemList.Add(go);
			ItemMapBlock itemMapBlock = go.GetComponent<ItemMapBlock>();
			itemMapBlock.SetMapBlock(m_mapBlockPathList[i], new Action<string>(onMapBlockSelected));
			itemMapBlock.SELECTED = false;
		}
	}

	/// <summary>
	/// Rows are matched by path string, so every row with an equal path is highlighted and all
	/// others are cleared.
	/// </summary>
	private void onMapBlockSelected(string path)
    {
		Debug.Log(path);
		foreach (GameObject go in m_itemList)
        {
			ItemMapBlock itemMapBlock = go.GetComponent<ItemMapBlock>();
			if(itemMapBlock.PATH == path)
            {
				itemMapBlock.SELECTED = true;
			}
			else
            {
				itemMapBlock.SELECTED = false;
			}
		}
		if (m_callback != null)
		{
			m_callback(path);
		}
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, but the list is emptied now so new rows are
	/// not mixed with the old.
	/// </summary>
	private void clear()
    {
		foreach (GameObject go in m_itemList)
        {
			Destroy(go);
        }
		m_itemList.Clear();
	}
}
