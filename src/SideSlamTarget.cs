/*
 * Keeps every started instance in the static targets list until it is triggered or destroyed, so
 * other code can walk the live targets. Trigger unregisters first, runs the callback, and when a
 * destruction effect is set, counts a balloon pop and spawns the effect. It always reports the
 * candy quest event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class SideSlamTarget : MonoBehaviour {

	public Transform targetTransform;
	public float radius = 1.25f;
	public bool destroyOnSideSlam = true;
	public GameObject destructionEffect;

	public UnityEvent triggerCallback;

	public static List<SideSlamTarget> targets = new List<SideSlamTarget>();

	// Use this for initialization
	void Start () {
		// targetTransform falls back to this transform; it is where the destruction effect
		// appears.
		if( targetTransform == null ){
			targetTransform = transform;
		}
		targets.Add( this );
	}

	void OnDestroy(){
		if( targets.Contains(this) ){
			targets.Remove(this);
		}
	}
	
	public void Trigger(){
		if( targets.Contains(this) ){
			targets.Remove(this);
		}
		if( triggerCallback != null ){
			triggerCallback.Invoke();
		}

		if( destructionEffect != null ){
			SocialManager.IncrementAchievement(SocialManager.achievement_pop_10_balloons, 1);
			Quest.CheckQuest(Quest.QuestEvent.PopBalloon, 0);
			GameObject.Instantiate( destructionEffect, targetTransform.position, Quaternion.identity );
		}
		Quest.CheckQuest(Quest.QuestEvent.StealCandy, 0);
		if( destroyOnSideSlam ){
			Destroy(gameObject);
		}
	}
}
