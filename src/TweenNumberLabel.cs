using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Count a Text's number up or down in whole numbers.
/// </summary>
[AddComponentMenu("Tween/Tween Number Label")]
public class TweenNumberLabel : UITweener
{
	public int from;
	public int to;

	private Text m_text;

	private Text Label
	{
		get
		{
			if (m_text == null) m_text = GetComponent<Text>();
			return m_text;
		}
	}

	/// <summary>
	/// The number the label shows; 0 when it shows no whole number.
	/// </summary>
	public int value
	{
		get
		{
			int number;
			if (!int.TryParse(Label.text, out number)) return 0;
			return number;
		}
		set { Label.text = value.ToString(); }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = factor >= 1f ? to : (int)System.Math.Round(from + (double)(to - from) * factor);
	}

	static public TweenNumberLabel Begin(GameObject go, float duration, int number)
	{
		TweenNumberLabel comp = UITweener.Begin<TweenNumberLabel>(go, duration);
		comp.from = comp.value;
		comp.to = number;
		return comp;
	}
}
