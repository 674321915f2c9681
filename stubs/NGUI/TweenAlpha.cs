// Stand-in for NGUI's tween module (TweenAlpha): tweens the alpha of sprites and text meshes. Not the library.
using UnityEngine;

/// <summary>
/// Tween the alpha of every SpriteRenderer and TextMesh on the object and its children.
/// </summary>
[AddComponentMenu("Tween/Tween Alpha")]
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private SpriteRenderer[] m_sprites;
	private TextMesh[] m_texts;

	private void Init()
	{
		if (m_sprites != null) return;

		m_sprites = GetComponentsInChildren<SpriteRenderer>(true);
		m_texts = GetComponentsInChildren<TextMesh>(true);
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
			return 1f;
		}
		set
		{
			Init();
			foreach (var s in m_sprites) { Color c = s.color; c.a = value; s.color = c; }
			foreach (var t in m_texts) { Color c = t.color; c.a = value; t.color = c; }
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
