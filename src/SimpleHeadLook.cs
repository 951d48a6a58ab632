/*
 * Turns this transform toward a target in LateUpdate, blending by blendAmt. With targetPlayers it
 * rescans Player.all once a second and keeps the last human player found.
 */
using UnityEngine;

class SimpleHeadLook : MonoBehaviour {
	public Transform targetObject;
	public bool targetPlayers = false;
	Quaternion baseRotation;
	public Vector3 offset = Vector3.zero;
	public float blendAmt = 1.0f;
	Quaternion targetRotation;
	float lastTargetTime;
	// Use this for initialization
	void Start () {
		baseRotation = transform.localRotation;		
		targetRotation = transform.rotation;
	}

	void LateUpdate () {
		if( targetPlayers && Time.time - lastTargetTime > 1.0f ){
			lastTargetTime = Time.time;
			foreach( Player p in Player.all ){
				if( p.isPlayer ){
					targetObject = p.transform;
				}
			}
		}

		if(targetObject != null) {
			targetRotation = Quaternion.LookRotation(targetObject.position - transform.position);
		}
		// Resetting to the rest pose first makes blendAmt blend from it rather than build up over
		// frames.
		transform.localRotation = baseRotation;
		transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation * Quaternion.Euler(offset), blendAmt);
	}
}
