// Stand-in for NGUI's tween module (TweenScale): tweens the local scale. Not the library.
using UnityEngine;

/// <summary>
/// Tween the object's local scale.
/// </summary>
[AddComponentMenu("Tween/Tween Scale")]
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = factor >= 1f ? to : Vector3.Lerp(from, to, factor); }

	static public TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		return comp;
	}
}
