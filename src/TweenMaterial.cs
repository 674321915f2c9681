using UnityEngine;

/// <summary>
/// Tween a float property of the material of the object's SpriteRenderer.
/// </summary>
[AddComponentMenu("Tween/Tween Material")]
public class TweenMaterial : UITweener
{
	public string property;
	public float from;
	public float to;

	private SpriteRenderer m_renderer;

	private SpriteRenderer Renderer
	{
		get
		{
			if (m_renderer == null) m_renderer = GetComponent<SpriteRenderer>();
			return m_renderer;
		}
	}

	/// <summary>
	/// Reads and writes the renderer's own material.
	/// </summary>
	public float value
	{
		get { return Renderer.material.GetFloat(property); }
		set { Renderer.material.SetFloat(property, value); }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = factor >= 1f ? to : Mathf.Lerp(from, to, factor); }

	static public TweenMaterial Begin(GameObject go, float duration, string property, float value)
	{
		TweenMaterial comp = UITweener.Begin<TweenMaterial>(go, duration);
		comp.property = property;
		comp.from = comp.value;
		comp.to = value;
		return comp;
	}
}
