/*
 * Rolls a candy reward once, shows it as floating text and bursts it out as particles. Init fixes
 * the amount the first time it runs, so Start and any outside caller see the same number. With
 * UIManager.NoAds the amount is doubled. The text first shows the undoubled half and, after half a
 * second, Update counts it up to the full amount. The count is split across the particle systems,
 * with the last one taking the remainder. When a "DoubleGiftCountText" object exists, Init also
 * writes the doubled offer into it and sets the range of the CandyReward inside it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Effects/CandyReward")]
public class CandyReward : MonoBehaviour
{
	public int Init()
	{
		// totalCandy starts at -1, so this branch runs only on the first call and later calls
		// return the cached amount.
		if (this.totalCandy < 0)
		{
			// A daily reward with no stored next gift time gets a fixed range; Random.Range(50,
			// 50) returns 50.
			if (this.dailyReward && string.IsNullOrEmpty(PlayerPrefs.GetString("nextGiftTime", string.Empty)))
			{
				this.candyRange = new Vector2(50f, 50f);
			}
			// The integer Random.Range excludes its upper bound, so a range of (10, 20) yields 10
			// to 19.
			this.totalCandy = UnityEngine.Random.Range((int)this.candyRange.x, (int)this.candyRange.y);
			if (UIManager.NoAds)
			{
				this.totalCandy *= 2;
			}
			GameObject doubleGiftCountText = GameObject.Find("DoubleGiftCountText");
			if (doubleGiftCountText)
			{
				doubleGiftCountText.GetComponent<UnityEngine.UI.Text>().text = (this.totalCandy * this.candyMultiplier * 2).ToString();
				CandyReward doubleGiftReward = doubleGiftCountText.GetComponentInChildren<CandyReward>(true);
				if (doubleGiftReward)
				{
					// Gives the nested reward a tenth and a twentieth of this reward's multiplied
					// amount; with 100 candy and multiplier 1 that is (10, 5).
					doubleGiftReward.candyRange = new Vector2(this.totalCandy * this.candyMultiplier / 10, this.totalCandy * this.candyMultiplier / 20);
				}
			}
		}
		return this.totalCandy;
	}

	private void Update()
	{
		// Waits half a second after Start before counting, and only when NoAds doubled the amount.
		if (UIManager.NoAds && this.text && Time.time - this.startTime > 0.5f)
		{
			this.lerpAmt += Time.deltaTime * 2f;
			// lerpAmt rises by 2 per second, so the text climbs from half to full in about half a
			// second; with 40 candy it goes from +20 to +40.
			this.text.text = "+" + (int)Mathf.Lerp(this.totalCandy / 2 * this.candyMultiplier, this.totalCandy * this.candyMultiplier, Mathf.Clamp01(this.lerpAmt));
			// The text keeps pulsing while the count is still running.
			if (this.lerpAmt < 0.8f)
			{
				this.text.Bulge(false, 1f);
			}
		}
	}

	private void Start()
	{
		this.Init();
		// Splits the candy evenly across the particle systems; a reward with none emits nothing.
		int candyPerSystem = (this.pfx.Count > 0) ? (this.totalCandy / this.pfx.Count) : 0;
		this.startTime = Time.time;
		if (this.text)
		{
			if (this.setTextParent)
			{
				// Reparenting to the UI root keeps the text alive on screen independently of this
				// object; the scale is reset because reparenting keeps the world scale.
				this.text.transform.parent = UIManager.main.transform;
				this.text.transform.localScale = Vector3.one;
			}
			if (UIManager.NoAds)
			{
				this.text.text = "+" + this.totalCandy / 2 * this.candyMultiplier;
			}
			else
			{
				this.text.text = "+" + this.totalCandy * this.candyMultiplier;
			}
			this.text.Bulge(false, 1f);
			if (this.fadeText)
			{
				this.text.DoFade();
			}
		}
		// With 10 candy and 3 systems, each gets 3 and the last gets the remaining 4.
		int candyLeft = this.totalCandy;
		int i = 0;
		while (i < this.pfx.Count)
		{
			if (i == this.pfx.Count - 1)
			{
				this.pfx[i].Emit(candyLeft);
			}
			else
			{
				this.pfx[i].Emit(candyPerSystem);
			}
			candyLeft -= candyPerSystem;
			i++;
		}
	}

	public int candyMultiplier = 1;

	public Vector2 candyRange;

	/// <summary>
	/// -1 marks the amount as not yet rolled.
	/// </summary>
	private int totalCandy = -1;

	public List<ParticleSystem> pfx;

	public AdvText text;

	public bool fadeText = true;

	public bool setTextParent;

	public bool dailyReward;

	private float startTime;

	private float lerpAmt;
}
