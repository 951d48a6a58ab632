/*
 * A ground-level charging hazard that sinks to ground height and moves along its velocity, which
 * Awake rotates into world space. During a charge it stays inside the arena's x limits. Depending
 * on type, it either bounces grounded players along its trail or lunges at and catches a player. A
 * one-shot wave charges once for duration and then destroys itself. A repeating charger instead
 * idles while its glow builds, then reverses its velocity and charges again every chargeFrequency
 * seconds. A catch parents the victim to tackleNode, ends the game, and sets chargeFrequency so
 * high that no further charge starts.
 */
using UnityEngine;

class Shockwave : MonoBehaviour {

	public Vector3 velocity;
	public float duration;
	public float initialDelay;
	/// <summary>
	/// Vertical lunge component added to velocity; gravity of 25 units/s² pulls it down, and
	/// landing resets it to zero.
	/// </summary>
	Vector3 jumpVelocity = Vector3.zero;
	public float bounceDistance = 1.0f;
	public Renderer glow;
	public GameObject chargeEffect;
	public float jumpRadius;
	public Transform tackleNode;
	public Animation anim;
	public bool dead;
	public int type;

	public bool destroyOnCompletion = true;
	public float chargeFrequency = 2f;
	public bool bounceAIs = true;

	/// <summary>
	/// Time.time when the current or last charge began; the idle glow ramp is measured from it.
	/// </summary>
	float lastChargeTime;

	// Use this for initialization
	void Awake () {
		// Rotating the stored field turns the inspector's local direction into world space once,
		// so later sign flips keep that world axis.
		velocity = transform.rotation * velocity;
		lastPos = transform.position;

		// A one-shot wave runs at once for its full duration. A repeating charger waits idle, and
		// its first charge starts after initialDelay plus chargeFrequency.
		if( destroyOnCompletion ){
			timeRemaining = duration;
		}else{
			timeRemaining = 0;
			lastChargeTime = Time.time + initialDelay;
		}
	}



	/// <summary>
	/// Positive while a charge is running; counted down at the end of LateUpdate.
	/// </summary>
	float timeRemaining;
	Player jumpTarget;
	Player tacklePlayer;
	// Update is called once per frame
	Vector3 lastPos = Vector3.zero;
	void LateUpdate () {

		// Each new charge flips velocity, so a repeating charger runs back and forth, and both
		// targets are cleared.
		if( !destroyOnCompletion && Time.time - lastChargeTime > chargeFrequency ){
			lastChargeTime = Time.time;
			timeRemaining = duration;
			velocity = -velocity;
			jumpTarget = null;
			tacklePlayer = null;
		}


		// Sinks at 6 units/s whether charging or not, snapping to groundHeight so it never ends
		// below it.
		if(transform.position.y > BouncyCastle.main.groundHeight) {
			Vector3 p = transform.position;
			p.y -= 6.0f * Time.deltaTime;
			transform.position = p;
			if( transform.position.y < BouncyCastle.main.groundHeight ){
				transform.position = new Vector3(transform.position.x, BouncyCastle.main.groundHeight, transform.position.z);
			}
		}

		if( timeRemaining > 0 ){
			if(glow)
				glow.material.color = Color.Lerp(glow.material.color, new Color(0,0,0,0), Time.deltaTime * 15.0f);


			jumpVelocity.y -= Time.deltaTime * 25.0f;
			transform.position += (velocity +jumpVelocity) * Time.deltaTime;
			if(transform.position.y < BouncyCastle.main.groundHeight) {
				jumpVelocity = Vector3.zero;
				transform.position = new Vector3(transform.position.x, BouncyCastle.main.groundHeight, transform.position.z);
			}

			// Within 0.7 of either arena edge, x is clamped and the remaining charge is cut to at
			// most 0.4 s, so the wave stops shortly after meeting the wall.
			if( transform.position.x < BouncyCastle.main.widthLimit.x + 0.7f ){
				if( timeRemaining > 0.4f ){
					timeRemaining = 0.4f;
				}
				transform.position = new Vector3(BouncyCastle.main.widthLimit.x + 0.7f, transform.position.y, transform.position.z);
			}else if(transform.position.x > BouncyCastle.main.widthLimit.y - 0.7f ){
				if( timeRemaining > 0.4f ){
					timeRemaining = 0.4f;
				}
				transform.position = new Vector3(BouncyCastle.main.widthLimit.y - 0.7f, transform.position.y, transform.position.z);
			}

			foreach( Player p in Player.all ){
				if( p == Player.boss ){
					continue;
				}

				if( !bounceAIs && !p.isPlayer ){
					continue;
				}
				if(!p.enabled){
					continue;
				}

				if( type == 1 ){
					Vector3 pos = transform.position;
					// The trail spans x from the current position back to 1.5 units behind lastPos
					// along the motion; e.g. lastPos.x 4 and pos.x 5 give the span 2.5 to 5, and
					// only grounded players inside it are bounced.
					Vector3 trailPos = (pos-lastPos).normalized * 1.5f;
					float trailMin = Mathf.Min(pos.x, lastPos.x - trailPos.x);
					float trailMax = Mathf.Max(pos.x, lastPos.x - trailPos.x);

					if( p.transform.position.x > trailMin ){
						if( p.transform.position.x < trailMax ){
							if(p.transform.position.y < BouncyCastle.main.groundHeight+0.2f ) {
								p.BouncePlayer( p, 1f, true, 1 );
							}
						}
					}
				}else if( !p.dead ){
					// A lunge starts only for a living player within jumpRadius, in front of the motion
					// (negative dot) and within 65 degrees of the heading.
					if(Vector3.Distance(transform.position, p.transform.position)  < jumpRadius
						&& Vector3.Dot(velocity, transform.position - p.transform.position) < 0.0f
						&& Vector3.Angle(-velocity, transform.position - p.transform.position) < 65.0f
					){
						if(anim)
							anim.CrossFade("metarig|Lunge",0.01f);
						jumpTarget = p;
						jumpVelocity = new Vector3(0,12.5f,0);
					}

					// Any player within bounceDistance after a lunge is caught.
					if( jumpTarget != null && Vector3.Distance(transform.position, p.transform.position) < bounceDistance ){
						// Whoever is within bounceDistance is caught, which may not be the player
						// the lunge aimed at.
						jumpTarget = p;
						jumpTarget.dead = true;
						jumpTarget.motionEnabled = false;
						jumpTarget.Reset();
						tacklePlayer = jumpTarget;
						tacklePlayer.transform.parent = tackleNode;

						jumpTarget = null;
						UIManager.SetKiller(gameObject);
						UIManager.GameOver("Charged");
						// Keeps a repeating charger from starting another charge after a catch.
						chargeFrequency = 999999;
					}
				}
			}
			lastPos = transform.position;
		}else{
			if(glow){
				// amt is the fraction of the interval since the last charge, so alpha rises from 0
				// to 1. Over the last tenth, the cosine argument covers 20 radians, about three
				// flickers.
				float amt = (Time.time - lastChargeTime) / chargeFrequency;
				if( amt > 0.9f ){
					float flicker = Mathf.Cos(( amt - 0.9f ) * 200.0f);
					glow.material.color = new Color(1,0,0,amt * flicker);
				}else{
					glow.material.color = new Color(1,0,0,amt);
				}
			}
		}
		// Every frame, even after the charge ends, the caught player eases toward tackleNode's
		// position and rotation and toward unit scale.
		if(tacklePlayer && tackleNode) {
			tacklePlayer.transform.localScale = Vector3.Lerp(tacklePlayer.transform.localScale, Vector3.one, Time.deltaTime * 20.0f);
			tacklePlayer.transform.position = Vector3.Lerp(tacklePlayer.transform.position, tackleNode.position, Time.deltaTime * 18.0f);
			tacklePlayer.transform.rotation = Quaternion.Lerp(tacklePlayer.transform.rotation, tackleNode.rotation, Time.deltaTime * 20.0f);
		}

		if(timeRemaining > 0) {
			timeRemaining -= Time.deltaTime;
			// When a charge ends without a catch, a lunge target that is a human player counts as
			// a close call. A one-shot wave is then destroyed; a repeating one turns around.
			if( timeRemaining <= 0 && tacklePlayer == null){
				if( jumpTarget != null && jumpTarget.isPlayer ){
					UIManager.TriggerCloseCall(jumpTarget.transform.position);
					Quest.CheckQuest(Quest.QuestEvent.CloseCalls);
				}
				if(anim)
					anim.CrossFade("metarig|PrepareToCharge",0.1f);
				if( destroyOnCompletion ){
					Destroy(gameObject);
				}else{
					transform.rotation = Quaternion.Inverse(transform.rotation);
				}
			}
		}
	}
}
