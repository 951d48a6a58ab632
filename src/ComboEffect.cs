/*
 * Picks the highest combo tier a count has reached, replays the counter and tier animations, and
 * returns candy only on the call where a tier's threshold is first crossed. SetCount relies on
 * effects being sorted by ascending requiredCount, and on lastCount holding the count from the
 * previous call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboEffect : MonoBehaviour {
	public TextMesh countText;
	public TextMesh countText2;
	public GameObject tick;
	public List<ComboTierElement> effects;
	private ComboTierElement currentEffect;
	private int lastCount;
	private bool firstBounce = true;

	[System.Serializable] 
	public class ComboTierElement
	{
		public GameObject effect;
		public GameObject unlock;
		public int requiredCount;
		public int candyEarned = 1;
	}
	
	public int SetCount(int count) {
		int earnedCandy = 0;
		
		// the count
		currentEffect = null;
		// Stops at the first tier above count, so the last tier kept is the highest one reached;
		// for example, thresholds 3, 6 and 10 with a count of 7 select the 6 tier.
		foreach (var effect in effects) {
			if (effect.requiredCount > count) break;
			
			currentEffect = effect;
		}
		
		if (currentEffect != null) {
			if (UIManager.TutorialEnabled && UIManager.RoundNumber < 1) {
				if (firstBounce) {
					// HACK: do nothing for the first jumop on round 0
					firstBounce = false;
					return earnedCandy;
				} else {
					countText.text = string.Empty;
					countText2.text = string.Empty;
					tick.gameObject.SetActive(true);
				}
			} else {
				countText.text = count.ToString();
				countText2.text = countText.text;
				tick.gameObject.SetActive(false);
			}
			
			countText.gameObject.SetActive(true);
			countText.gameObject.GetComponent<Animation>()["ComboCounter"].time = 0.0f;
			countText.gameObject.GetComponent<Animation>().Play("ComboCounter");
			
			// the effect
			currentEffect.effect.SetActive(true);
			currentEffect.effect.GetComponent<Animation>()["Combo1"].time = 0.0f;
			currentEffect.effect.GetComponent<Animation>().Play("Combo1");
			
			// Candy is paid only on the call that crosses a threshold: going from 5 to 6 pays the
			// 6 tier, while a count of 7 after 6 pays nothing.
			if (lastCount < currentEffect.requiredCount) {
				// the unlock
				if (currentEffect.unlock) {
					currentEffect.unlock.SetActive(true);
					currentEffect.unlock.GetComponent<ParticleSystem>().time = 0;
					currentEffect.unlock.GetComponent<ParticleSystem>().Play(true);
				}
				
				earnedCandy = currentEffect.candyEarned;
			}
		} else {
			countText.gameObject.SetActive(false);
		}
		
		lastCount = count;
		
		return earnedCandy;
	}
}
