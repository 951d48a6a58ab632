/*
 * Streams level segments along the x axis as the player advances. Each frame, Update spawns a
 * segment once the player is within 25 units of nextSegX, and removes the oldest segment after the
 * player passes its destructionX. AddSegment picks a tutorial, reward or tier prefab and lines its
 * collider's left edge up with nextSegX. CalculateNextX then moves nextSegX to the new segment's
 * right edge.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGenerator : MonoBehaviour {
	
	[System.Serializable]
	public class LevelTier {
		public bool preventRepeats = true;
		public int countMin = 1;
		public int countMax = 1;
		public List<LevelSegment> segments = new List<LevelSegment>();
		/// <summary>
		/// A value of -1 makes AddSegment roll a fresh count from countMin and countMax the first
		/// time the tier is used.
		/// </summary>
		[HideInInspector]
		public int count = -1;
	}
	
	public List<LevelTier> tiers = new List<LevelTier>();
	public List<LevelSegment> tutorialSegments;
	public LevelSegment tutorialSegment1;
	public LevelSegment tutorialSegment2;
	public List<LevelSegment> rewardSegments;
	public List<LevelSegment> currentSegments = new List<LevelSegment>();
	
	float nextSegX = 0f;
	int currentTier = 0;
	
	int lastID = -1;


	
	public GameObject blankSegment;
	[HideInInspector]
	public bool generateBlank;
	
	public static int lastRewardDist = 0;
	
	public int rewardInterval = 500;
	
	void Start() {
		lastRewardDist = 0;
		CalculateNextX(true);
	}
	
	void Update () {
		if(Player.mainPlayer == null) return;
		if(Player.mainPlayer.transform.position.x > nextSegX - 25) {
			AddSegment();
		}
		
		if(currentSegments.Count > 0) {
			// At most one segment is removed per frame, and a destroyed entry compares equal to
			// null and is simply dropped from the list.
			if(currentSegments[0] == null || Player.mainPlayer.transform.position.x > currentSegments[0].destructionX) {
				if(currentSegments[0] != null)
					Destroy(currentSegments[0].gameObject);
				currentSegments.RemoveAt(0);	
			}
		}
		
	
		
	}
	
	void CalculateNextX(bool calculateBounds=false) {
		if(currentSegments.Count > 0) {
			LevelSegment segment = currentSegments[currentSegments.Count-1];
				nextSegX = segment.bounds.max.x;
				// A segment is destroyed once the player is 20 units past its right edge.
				segment.destructionX = segment.bounds.max.x + 20f;
		}
	}
	
	void AddSegment() {
		if(tiers[currentTier].count <= 0) {
			tiers[currentTier].count = Random.Range(tiers[currentTier].countMin, tiers[currentTier].countMax);
		}
		
		int seg = lastID;
		// Draws up to six times to avoid repeating lastID, but with preventRepeats off the first
		// draw is kept.
		for(int i = 0; i < 6 && seg == lastID; i++) {
			seg = Random.Range(0, tiers[currentTier].segments.Count);
			if(tiers[currentTier].preventRepeats == false) break;
		}
		lastID = seg;
		


		GameObject segObj = null;
		if(tutorialSegment2 != null && UIManager.TutorialEnabled == true) {
			if(generateBlank == true) {
				segObj = Instantiate(blankSegment);
				generateBlank = false;
			} else if(tutorialSegment1 != null) {
				segObj = Instantiate(tutorialSegment1.gameObject);
				tutorialSegment1 = null;
			} else if(Tutorial.TutorialState == 0) {
				segObj = Instantiate(tutorialSegments[Random.Range(0, tutorialSegments.Count)].gameObject);
			} else {
				segObj = Instantiate(tutorialSegment2.gameObject);
				tutorialSegment2 = null;
			}
		} else if(rewardSegments.Count > 0 && nextSegX > lastRewardDist+rewardInterval) {
			print("Reward:"+lastRewardDist+"   "+nextSegX);
			lastRewardDist += rewardInterval;
			segObj = Instantiate(rewardSegments[Random.Range(0, rewardSegments.Count)].gameObject);
		}else {
			segObj = Instantiate(tiers[currentTier].segments[seg].gameObject);
			tiers[currentTier].count--;
			if(tiers[currentTier].count <= 0 && currentTier < tiers.Count-1) {
				currentTier++;
				// Reset so the new tier's first pick is not compared against an index from the old
				// tier's list.
				lastID = -1;
			}
		}

		LevelSegment newSeg = segObj.GetComponent<LevelSegment>();
		BoxCollider col = newSeg.GetComponent<BoxCollider>();
		// Puts the collider's left edge at nextSegX for an unscaled segment: with nextSegX 100,
		// center 5 and size 30, x is 110, so the edge is 110 + 5 - 15 = 100.
		newSeg.transform.position = new Vector3(nextSegX - col.center.x + col.size.x*0.5f, 0f, 0f);

		currentSegments.Add(newSeg);
		
		
		CalculateNextX();
		
	}
	
	
	
}
