using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero (isPlayer) and the kids. Each moves by its velocity under gravity and bounces back up
/// off the castle floor. The hero chases targetX, which runs on ahead at a steady speed; a tap
/// (InputHandler.mouseDown) slams it down, and a slam landing bounces the kids within reach.
/// </summary>
public class Player : MonoBehaviour
{
	/// <summary>
	/// The hero in play: the last enabled Player with isPlayer set, or null.
	/// </summary>
	public static Player mainPlayer;
	/// <summary>
	/// Every enabled Player. Each joins in OnEnable and leaves in OnDisable.
	/// </summary>
	public static List<Player> all = new List<Player>();
	public static Player boss;

	public bool isPlayer;
	/// <summary>
	/// Set from outside (a catch, a spawn). A dead Player no longer bounces or takes taps.
	/// </summary>
	public bool dead;
	/// <summary>
	/// While false the Player does not move itself, e.g. while something carries it.
	/// </summary>
	public bool motionEnabled = true;
	public bool destroyOnBounce;
	/// <summary>
	/// A Player found dead is destroyed deathDestroyDelay seconds later.
	/// </summary>
	public bool destroyOnDeath;
	/// <summary>
	/// Seconds of energy mode left. It counts down and ends with UIManager.DeactivateEnergyMode.
	/// </summary>
	public float energyMode;
	public GameObject energyDrinkEffect;
	public Vector3 velocity;
	public Transform pivotNode;
	public Transform headNode;
	public List<Transform> headObjects = new List<Transform>();
	public TrailRenderer trail;
	/// <summary>
	/// The x the hero heads for. It runs on ahead at runSpeed while the hero is alive and the game
	/// is not over; once it is, the hero comes to rest.
	/// </summary>
	public float targetX;

	public float gravity = 25f;
	/// <summary>
	/// Upward speed off the castle floor; none once the castle is fully deflated.
	/// </summary>
	public float bounceSpeed = 11f;
	public float slamSpeed = 22f;
	public float runSpeed = 4f;
	public float followSpeed = 3f;
	public float followAcceleration = 30f;
	/// <summary>
	/// How far, across the floor, a slam landing reaches kids.
	/// </summary>
	public float slamRadius = 2.5f;
	/// <summary>
	/// Upward speed of a kid thrown up by a bounce, times the bounce force.
	/// </summary>
	public float throwSpeed = 14f;
	public float deathDestroyDelay = 2f;

	bool slamming;
	/// <summary>
	/// Thrown up by a bounce and not yet back on the floor, so out of a slam's reach.
	/// </summary>
	bool thrown;
	bool wasDead;
	Transform homeParent;
	List<Transform> kidAttachments = new List<Transform>();

	void OnEnable()
	{
		all.Add(this);
		if (isPlayer)
		{
			mainPlayer = this;
		}
	}

	void OnDisable()
	{
		all.Remove(this);
		if (mainPlayer == this)
		{
			mainPlayer = null;
			foreach (Player p in all)
			{
				if (p.isPlayer)
				{
					mainPlayer = p;
				}
			}
		}
	}

	void Start()
	{
		homeParent = transform.parent;
		if (!isPlayer && UIManager.main != null)
		{
			InitKidAttachments(CharacterSelection.SelectedCharacter);
		}
	}

	void Update()
	{
		float dt = Time.deltaTime;

		if (energyMode > 0f)
		{
			energyMode -= dt;
			if (energyMode <= 0f)
			{
				energyMode = 0f;
				UIManager.main.DeactivateEnergyMode();
			}
		}
		if (energyDrinkEffect != null && energyDrinkEffect.activeSelf != (energyMode > 0f))
		{
			energyDrinkEffect.SetActive(energyMode > 0f);
		}

		if (dead && !wasDead && destroyOnDeath)
		{
			Destroy(gameObject, deathDestroyDelay);
		}
		wasDead = dead;

		if (!motionEnabled)
		{
			return;
		}

		if (isPlayer && !dead)
		{
			if (!UIManager.isGameOver)
			{
				targetX += runSpeed * dt;
				if (InputHandler.mouseDown && Time.timeScale > 0f)
				{
					Tap();
				}
			}
			velocity.x = Mathf.MoveTowards(velocity.x, UIManager.isGameOver ? 0f : (targetX - transform.position.x) * followSpeed, followAcceleration * dt);
		}

		velocity.y -= gravity * dt;
		Vector3 pos = transform.position + velocity * dt;
		float ground = BouncyCastle.main.groundHeight;
		if (pos.y <= ground && velocity.y < 0f)
		{
			pos.y = ground;
			thrown = false;
			transform.position = pos;
			if (slamming)
			{
				SlamLanding();
			}
			velocity.y = (dead || BouncyCastle.main.deflationAmt >= 1f) ? 0f : bounceSpeed;
		}
		else
		{
			transform.position = pos;
		}

		if (slamming)
		{
			TriggerSideSlamTargets();
		}
	}

	/// <summary>
	/// A tap on the screen: counted with its screen third in the game-over stats, then slams the
	/// hero down unless it is already slamming.
	/// </summary>
	void Tap()
	{
		UIManager.GameOverStats stats = UIManager.main.gameOverStats;
		stats.taps++;
		int region = Mathf.Clamp((int)(InputHandler.mousePosition.x * 3f / Screen.width), 0, 2);
		if (region == 0)
		{
			stats.region1Taps++;
		}
		else if (region == 1)
		{
			stats.region2Taps++;
		}
		else
		{
			stats.region3Taps++;
		}

		if (!slamming)
		{
			float run = velocity.x;
			ForceSlam(Vector3.down, transform.position);
			velocity.x = run;
		}
	}

	/// <summary>
	/// Slams the player along dir, or away from the point from when dir is zero.
	/// </summary>
	public void ForceSlam(Vector3 dir, Vector3 from)
	{
		if (dir == Vector3.zero)
		{
			dir = transform.position - from;
		}
		velocity = dir.normalized * slamSpeed;
		slamming = true;
		if (trail != null)
		{
			trail.gameObject.SetActive(true);
		}
	}

	void SlamLanding()
	{
		slamming = false;
		if (trail != null)
		{
			trail.gameObject.SetActive(false);
		}
		Vector3 pos = transform.position;
		foreach (Player p in all.ToArray())
		{
			if (p == this || p.dead || !p.enabled || p.thrown)
			{
				continue;
			}
			Vector3 d = p.transform.position - pos;
			d.y = 0f;
			if (d.magnitude < slamRadius)
			{
				p.BouncePlayer(this, 1f, true, 1);
			}
		}
		TriggerSideSlamTargets();
	}

	void TriggerSideSlamTargets()
	{
		foreach (SideSlamTarget t in SideSlamTarget.targets.ToArray())
		{
			if (t == null)
			{
				continue;
			}
			Transform spot = t.targetTransform != null ? t.targetTransform : t.transform;
			if (Vector3.Distance(spot.position, transform.position) < t.radius)
			{
				t.Trigger();
			}
		}
	}

	/// <summary>
	/// Throws this player up with force. A bounce caused by the hero scores points, counts as a
	/// session bounce and for the BounceKid quest, and a kid with destroyOnBounce then leaves,
	/// with the kill effect where it was.
	/// </summary>
	public void BouncePlayer(Player source, float force, bool cancelSlam, int points)
	{
		velocity.y = throwSpeed * force;
		thrown = true;
		if (cancelSlam && slamming)
		{
			slamming = false;
			if (trail != null)
			{
				trail.gameObject.SetActive(false);
			}
		}

		if (source != null && source != this && source.isPlayer)
		{
			UIManager.AddToScore(points);
			UIManager.main.sessionBounces++;
			Quest.CheckQuest(Quest.QuestEvent.BounceKid);
			if (destroyOnBounce)
			{
				GameObject effect = UIManager.KillEffect;
				if (effect != null)
				{
					Instantiate(effect, transform.position, Quaternion.identity);
				}
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// Stops the player where it is.
	/// </summary>
	public void Reset()
	{
		velocity = Vector3.zero;
		slamming = false;
	}

	/// <summary>
	/// Puts a spawned or pooled kid back in play.
	/// </summary>
	public void ReEnable()
	{
		dead = false;
		wasDead = false;
		motionEnabled = true;
		Reset();
		enabled = true;
	}

	/// <summary>
	/// The hero back on the castle after a continue: freed from whatever caught it, alive and
	/// bouncing again, on a castle that is inflated again if it had gone flat.
	/// </summary>
	public void Revive()
	{
		Shockwave catcher = GetComponentInParent<Shockwave>();
		if (catcher != null)
		{
			catcher.enabled = false;
			Destroy(catcher.gameObject);
		}
		transform.parent = homeParent;
		transform.rotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		Vector3 pos = transform.position;
		transform.position = new Vector3(pos.x, BouncyCastle.main.groundHeight + 3f, 0f);
		targetX = pos.x;
		ReEnable();

		if (BouncyCastle.main.deflationAmt >= 1f)
		{
			BouncyCastle.main.deflationAmt = 0f;
			UIManager.UpdateInflation();
		}
	}

	public void EnableAnimation(bool on)
	{
		foreach (Animation a in GetComponentsInChildren<Animation>(true))
		{
			a.enabled = on;
		}
		foreach (Animator a in GetComponentsInChildren<Animator>(true))
		{
			a.enabled = on;
		}
	}

	/// <summary>
	/// A kid wears copies of the selected character's head objects (none when selected is null),
	/// in place of the ones it was given before.
	/// </summary>
	public void InitKidAttachments(Player selected)
	{
		foreach (Transform t in kidAttachments)
		{
			if (t != null)
			{
				headObjects.Remove(t);
				Destroy(t.gameObject);
			}
		}
		kidAttachments.Clear();

		if (selected == null || headNode == null)
		{
			return;
		}
		foreach (Transform h in selected.headObjects)
		{
			if (h == null)
			{
				continue;
			}
			Transform copy = Instantiate(h.gameObject).transform;
			copy.position = headNode.position;
			copy.rotation = headNode.rotation;
			copy.parent = headNode;
			copy.localScale = Vector3.one;
			headObjects.Add(copy);
			kidAttachments.Add(copy);
		}
	}
}
