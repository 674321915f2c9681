// Stand-in for NGUI's tween module (TweenPosition): tweens the local position. Not the library.
using UnityEngine;

/// <summary>
/// Tween the object's local position.
/// </summary>
[AddComponentMenu("Tween/Tween Position")]
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = factor >= 1f ? to : Vector3.Lerp(from, to, factor); }

	/// <summary>
	/// Starts from the current local position; callers may set from afterwards.
	/// </summary>
	static public TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		return comp;
	}
}
