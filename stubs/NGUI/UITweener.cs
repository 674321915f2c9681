// Stand-in for NGUI's tween module (UITweener): the base the game's tweens derive from. Not the library.
using UnityEngine;

/// <summary>
/// Base of the tween components. A tween moves its factor from 0 to 1 over duration seconds on the
/// engine's frames and hands each step to OnUpdate. Once lands on 1, disables itself and calls
/// onFinished; PingPong goes back and forth until the component is removed.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		PingPong,
	}

	public Style style = Style.Once;
	public float duration = 1f;

	/// <summary>
	/// Called once when a Once tween has landed on its end value. Begin clears it.
	/// </summary>
	public System.Action onFinished;

	// Position in the run: 0..1 for Once, 0..2 for PingPong (the way back is 1..2).
	private float m_phase;

	/// <summary>
	/// Unscaled time, so that panels opened or closed while the game is paused (timeScale 0)
	/// still slide.
	/// </summary>
	void Update()
	{
		float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;

		if (style == Style.Once)
		{
			m_phase = Mathf.Min(m_phase + step, 1f);
			if (m_phase < 1f)
			{
				Sample(m_phase, false);
				return;
			}
			Sample(1f, true);
			// Disabled before the callback, so that a callback starting this tween again keeps it running.
			enabled = false;
			if (onFinished != null) onFinished();
		}
		else
		{
			m_phase = (m_phase + step) % 2f;
			Sample(m_phase <= 1f ? m_phase : 2f - m_phase, false);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>
	/// Gets the T on go, or adds one, and starts it again from factor 0 over duration seconds.
	/// </summary>
	static public T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();

		comp.m_phase = 0f;
		comp.duration = duration;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}

	public virtual void SetStartToCurrentValue() { }
	public virtual void SetEndToCurrentValue() { }
}
