using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tween the alpha of the object's SpriteRenderer; when the object has none, of every
/// SpriteRenderer, TextMesh and UI Graphic on it and its children.
/// </summary>
[AddComponentMenu("Tween/Tween Alpha")]
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private SpriteRenderer[] m_sprites;
	private TextMesh[] m_texts;
	private Graphic[] m_graphics;

	private void Init()
	{
		if (m_sprites != null) return;

		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (sprite != null)
		{
			m_sprites = new SpriteRenderer[] { sprite };
			m_texts = new TextMesh[0];
			m_graphics = new Graphic[0];
			return;
		}
		m_sprites = GetComponentsInChildren<SpriteRenderer>(true);
		m_texts = GetComponentsInChildren<TextMesh>(true);
		m_graphics = GetComponentsInChildren<Graphic>(true);
	}

	/// <summary>
	/// Reads the alpha of the first coloured component found (1 when there is none).
	/// </summary>
	public float value
	{
		get
		{
			Init();
			if (m_sprites.Length > 0) return m_sprites[0].color.a;
			if (m_texts.Length > 0) return m_texts[0].color.a;
			if (m_graphics.Length > 0) return m_graphics[0].color.a;
			return 1f;
		}
		set
		{
			Init();
			foreach (var s in m_sprites) { if (s != null) { Color c = s.color; c.a = value; s.color = c; } }
			foreach (var t in m_texts) { if (t != null) { Color c = t.color; c.a = value; t.color = c; } }
			foreach (var g in m_graphics) { if (g != null) { Color c = g.color; c.a = value; g.color = c; } }
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = factor >= 1f ? to : Mathf.Lerp(from, to, factor); }

	static public TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}
