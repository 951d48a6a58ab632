using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows Value out of maxValue as the fill of an Image, drawn in targetColor; inverted, the bar
/// shows what is left instead (a full Value is an empty bar).
/// </summary>
public class ProgressBar : MonoBehaviour
{
	public float Value;
	public float maxValue = 100f;
	public bool invert;
	public Color targetColor = Color.white;
	public Color glowColor = Color.white;
	/// <summary>The filled image; the Image on this object when not set.</summary>
	public Image bar;

	void LateUpdate()
	{
		if (bar == null)
		{
			bar = GetComponent<Image>();
		}
		float f = maxValue > 0f ? Mathf.Clamp01(Value / maxValue) : 0f;
		bar.fillAmount = invert ? 1f - f : f;
		bar.color = targetColor;
	}
}
