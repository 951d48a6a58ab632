using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI Text with a little life: Bulge pops its scale up and eases it back, DoFade fades it out,
/// ReplaceText puts new text in and brings a faded text back. Runs in unscaled time so it still
/// moves during slow motion and pause.
/// </summary>
[RequireComponent(typeof(Text))]
public class AdvText : MonoBehaviour
{
	/// <summary>How much bigger the text is at the top of a pop (0.3 is 30%).</summary>
	public float bulgeSize = 0.3f;
	/// <summary>Pops per second: a full pop eases back in 1 / bulgeSpeed seconds.</summary>
	public float bulgeSpeed = 4f;
	/// <summary>Seconds DoFade takes to reach full transparency.</summary>
	public float fadeTime = 1.5f;

	Text label;
	Vector3 baseScale;
	float pop;
	bool fading;
	float fadeAlpha = 1f;

	Text Label
	{
		get
		{
			if (label == null)
			{
				label = GetComponent<Text>();
			}
			return label;
		}
	}

	public string text
	{
		get
		{
			return Label.text;
		}
		set
		{
			Label.text = value;
		}
	}

	/// <summary>
	/// Shows s, ending any fade so the text is fully visible again.
	/// </summary>
	public void ReplaceText(string s)
	{
		if (fading)
		{
			fading = false;
			SetAlpha(fadeAlpha);
		}
		text = s;
	}

	/// <summary>
	/// Pops the scale up by amount (1 is a full pop) and eases it back. additive adds to a pop
	/// still running instead of starting over; the scale never goes past a full pop.
	/// </summary>
	public void Bulge(bool additive = false, float amount = 1f)
	{
		if (pop <= 0f)
		{
			baseScale = transform.localScale;
		}
		pop = Mathf.Min(1f, additive ? pop + amount : amount);
	}

	/// <summary>
	/// Fades the text out over fadeTime seconds.
	/// </summary>
	public void DoFade()
	{
		if (!fading)
		{
			fadeAlpha = Label.color.a;
		}
		fading = true;
		SetAlpha(fadeAlpha);
	}

	void SetAlpha(float a)
	{
		Color c = Label.color;
		c.a = a;
		Label.color = c;
	}

	void Update()
	{
		if (pop > 0f)
		{
			pop = Mathf.MoveTowards(pop, 0f, Time.unscaledDeltaTime * bulgeSpeed);
			transform.localScale = baseScale * (1f + bulgeSize * pop * pop);
		}
		if (fading && Label.color.a > 0f)
		{
			SetAlpha(Mathf.MoveTowards(Label.color.a, 0f, fadeAlpha * Time.unscaledDeltaTime / fadeTime));
		}
	}
}
