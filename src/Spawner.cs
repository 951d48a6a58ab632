/*
 * Keeps up to maxEntities objects from prefabs alive, spawning whenever checkInterval has passed
 * since lastCheckTime and the count is under the cap. Spawn checks conditions, resets timers and
 * picks the prefab index. It then either calls TrySpawn at once or arms a delay that Update
 * completes through DoSpawn. TrySpawn creates the object from the tutorial prefab, the pool or a
 * direct copy, then places, parents and configures it and records it in spawnedObjects. Timed
 * SpawnGroups add prefabs and change limits as they unlock. SpawnedObjectCount and SpawnedTimer
 * let other spawners hold back while this one is busy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour {

	public bool spawnOnStartOnly;
	public Spawner preventionSpawner;
	public bool spawnInOrder;
	public List<GameObject> prefabs;
	public bool requiresPlayer = true;
	public int maxEntities = 2;
	public List<SpawnGroup> additionalPrefabs;
	public List<GameObject> customSpawnEffects;
	public float checkInterval = 2f;
	public float checkVariation = 0.5f;
	public float doubleUpChance = 0f;
	public float initalCheckDelay = 0f;
	[HideInInspector]
	public List<GameObject> spawnedObjects = new List<GameObject>();
	public bool adjustWalkerTarget;
	public bool walkOn;
	public bool disablePlayer;
	public bool spawnDead;
	public string spawnAnimation;
	float lastCheckTime = 0f;
	public GameObject spawnEffect;
	public float spawnDelay = 0f;
	public int loopStart;
	public float animationSpeed;

	int lastSpawnID = -1;
	/// <summary>
	/// Scales doubleUpChance; each double-up sets it to mod*0.4-0.1, so 1 becomes 0.3, then 0.02,
	/// then negative, and a normal spawn restores 1.
	/// </summary>
	float doubleUpMod = 1;
	/// <summary>
	/// Prefab indices whose objects are not tracked, so they never count toward maxEntities.
	/// </summary>
	public List<int> freeSpawns = new List<int>();
	public List<GameObject> attachments = new List<GameObject>();
	public float attachmentChance = 0.1f;
	float delaySpawnTime = 0;
	public GameObject rewardObject;
	public Vector3 posVariation = new Vector3(0,0,0);
	public bool subObject = true;
	/// <summary>
	/// Seconds taken off SpawnGroup unlock timers when the tutorial is off.
	/// </summary>
	float unlockSkipTime = 0;
	public float activationChance = 1.0f;
	static Spawner lastEnergyDrinkSpawn;
	public GameObject initialTutorialSpawn;
	GameObject currentAttachment;
	public bool fillOnStart;
	public bool energyDrink;
	public bool usePool;

	public int SpawnedObjectCount {
		get { return spawnedObjects.Count; }
	}

	public float SpawnedTimer {
		// Can be negative, since lastCheckTime is sometimes set in the future.
		get { return Time.time - lastCheckTime; }
	}

	// Use this for initialization
	void Start () {
		if( (activationChance < 1.0f && Random.Range(0.0f, 1.0f) > activationChance) || (energyDrink && Player.mainPlayer.energyMode > 0  )){
			gameObject.SetActive(false);
			return;
		}

		// Energy-drink spawners start only when the main player's energyMode is not positive.
		if( energyDrink ){
			// Energy-drink spawners within 40 units of the last one that stayed active, while it is
			// still there, switch themselves off, which keeps drinks spread out.
			if(lastEnergyDrinkSpawn && Vector3.Distance( lastEnergyDrinkSpawn.transform.position, transform.position ) < 40){
				gameObject.SetActive(false);
				return;
			}
			lastEnergyDrinkSpawn = this;
		}

		if( !UIManager.TutorialEnabled ){
			unlockSkipTime = 30;
		}


		// Staggers the first check by up to checkVariation, pushed back by initalCheckDelay.
		lastCheckTime = Time.time - Random.Range(0,checkVariation) + initalCheckDelay;

		if( fillOnStart || spawnOnStartOnly ){
			// Each fill spawn still goes through Spawn's checks and delay.
			Spawn(maxEntities);
		}

		if(usePool) {
			foreach(GameObject p in prefabs){
				GameObjectPool.InitPool(p.gameObject, 1, false);
			}
		}
	}

	//We also remove it if it has been destroyed
	bool RemoveNullObjects(){
		// Removes at most one destroyed entry per call and returns at once, before the foreach
		// would continue over the changed list.
		foreach( GameObject g in spawnedObjects ){
			if( g == null ){
				spawnedObjects.Remove( g );
				return true;
			}
		}
		return false;
	}

	public void Spawn(int numberToSpawn) {
		for( int i = 0; i < numberToSpawn; i++ ){
			Spawn();
		}
	}

	public void DoSpawn(){
		TrySpawn();
	}

	public bool TrySpawn() {
		// The index starts at -1 so in-order spawning begins at 0; this covers TrySpawn calls made
		// before Spawn picks one.
		if(lastSpawnID < 0) {
			lastSpawnID = 0;
		}


		GameObject g = null;
		GameObject attachment = null;
		// After round one, an attachment may be made only while no earlier one still exists.
		if(UIManager.RoundNumber > 1) {
			if(attachments.Count > 0 && currentAttachment == null && attachmentChance > Random.Range(0.0f, 1.0f)) {
				attachment = GameObject.Instantiate(attachments[Random.Range(0, attachments.Count)]);
			}
		}

		try{
			if(initialTutorialSpawn && UIManager.TutorialEnabled){
				g = GameObject.Instantiate( initialTutorialSpawn );
			}else if(usePool) {		
				g = GameObjectPool.Instantiate(prefabs[ lastSpawnID ].gameObject);
				Player player = g.GetComponent<Player>();
				if(player) {
					player.destroyOnBounce = false;
					player.destroyOnDeath = false;
					player.ReEnable();
				}
			}else{
				g = GameObject.Instantiate( prefabs[ lastSpawnID ].gameObject );
			}
		}catch(System.Exception e){
			print(e.ToString());
		}

		if(g == null) {
			print("Unable to load object from pool");
			return false;
		}
		Player p = g.GetComponent<Player>();

		// customSpawnEffects runs parallel to prefabs; only indices with an entry play an effect.
		if(customSpawnEffects.Count > lastSpawnID) {
			customSpawnEffects[lastSpawnID].SetActive(true);
			if(customSpawnEffects[lastSpawnID].GetComponent<Animation>()) {
				customSpawnEffects[lastSpawnID].GetComponent<Animation>().PlayQueued("Anim");
			}
		}

		if( animationSpeed > 0 && g.GetComponent<Animation>()){
			Animation anim = g.GetComponent<Animation>();
			anim[anim.clip.name].speed = animationSpeed;
		}
		Vector3 pos = transform.position;
		// Adds a uniform offset within ±each component; e.g. (2,0,0) shifts x anywhere in -2 to 2.
		if( posVariation.magnitude > 0 ){
			pos += new Vector3(Random.Range(-posVariation.x, posVariation.x), Random.Range(-posVariation.y, posVariation.y), Random.Range(-posVariation.z, posVariation.z));
		}
		g.transform.position = pos;
		g.transform.rotation = transform.rotation;

		if(p){
			p.ReEnable();
		}
		if(subObject){
			g.transform.parent = transform;
		}

		if(attachment) {
			attachment.transform.position = g.transform.position;
			attachment.SendMessage("Attach", p, SendMessageOptions.DontRequireReceiver);
			currentAttachment = attachment;
		}

		if(disablePlayer){
			p.enabled = false;
		}

		if(!string.IsNullOrEmpty(spawnAnimation)){
			p.GetComponentInChildren<Animation>().Play( spawnAnimation );
		}

		if(walkOn) {
			Walker w = g.AddComponent<Walker>();
			if(adjustWalkerTarget){
				// The walker's target offset becomes this spawner's x.
				w.targetOffset = new Vector3(transform.position.x, 0, 0);
			}
			p.enabled = false;
		}else if( spawnDead ){

			p.dead = true;
			p.velocity.z = -0.45f;
		}
		if( !freeSpawns.Contains(lastSpawnID) ){
			spawnedObjects.Add( g );
		}

		return true;
	}

	public bool Spawn() {

		// Nothing spawns once the castle is fully deflated, or when a player is required and the
		// main player is missing or dead; timers stay untouched.
		if( (BouncyCastle.main.deflationAmt >= 1.0f) || (requiresPlayer && (Player.mainPlayer == null || Player.mainPlayer.dead) )  ){ 
			return false;
		}

		lastCheckTime = Time.time + Random.Range(0,checkVariation);
		// A double-up makes the next check pass after 0.35 s; e.g. chance 0.5 tries 0.5, then
		// 0.15, then 0.01.
		if(Random.Range(0.0f, 1.0f) < doubleUpChance * doubleUpMod){
			lastCheckTime = Time.time - checkInterval + 0.35f;
			doubleUpMod = doubleUpMod * 0.4f - 0.1f;
		}else{
			doubleUpMod = 1.0f;
		}

		RemoveNullObjects();
		// Timers were already reset above, so at the cap this call still delays the next check.
		if( spawnedObjects.Count < maxEntities ){

			//Spawn
			if( spawnInOrder ){
				lastSpawnID ++;
				if( lastSpawnID >= prefabs.Count ){
					// In order mode, the cycle wraps to loopStart; with four prefabs and loopStart
					// 1 it runs 0,1,2,3,1,2,3.
					lastSpawnID = loopStart;
				}
			}else{
				lastSpawnID = Random.Range(0,prefabs.Count);
			}

			if( spawnEffect != null ){
				spawnEffect.SetActive(true);
				spawnEffect.SendMessage( "OnAnim", SendMessageOptions.DontRequireReceiver );
				if(spawnEffect.GetComponent<Animator>()){
					spawnEffect.GetComponent<Animator>().Play("Anim");
				}
			}
			// With a delay this returns false, and the object appears later through Update.
			if( spawnDelay > 0 ){
				delaySpawnTime = spawnDelay;
			}else{
				return TrySpawn();
			}
		}

		return false;
	}

	void Update() {
		// With spawnOnStartOnly, Update only completes a pending delayed spawn.
		if( spawnOnStartOnly && delaySpawnTime <= 0 ){
			return;
		}
		if( preventionSpawner != null && preventionSpawner.SpawnedObjectCount > 0){
			return;
		}

		// Only the head group counts down; when it unlocks it is removed and the next begins.
		if(additionalPrefabs.Count > 0) {
			additionalPrefabs[0].unlockTime -= Time.deltaTime;
			if(unlockSkipTime > 0) {
				float unlockTimeLeft = additionalPrefabs[0].unlockTime;
				additionalPrefabs[0].unlockTime -= unlockSkipTime;
				// Skip time carries over; e.g. skip 30 on a 20 s group unlocks it and leaves 10
				// for the next.
				unlockSkipTime -= unlockTimeLeft;
			}
			if(additionalPrefabs[0].unlockTime <= 0) {
				// Negative group values keep the current limits.
				if(additionalPrefabs[0].maxEntities >= 0) {
					maxEntities = additionalPrefabs[0].maxEntities;
				}
				if(additionalPrefabs[0].doubleUpChance >= 0) {
					doubleUpChance = additionalPrefabs[0].doubleUpChance;
				}
				prefabs.AddRange(additionalPrefabs[0].prefabs);
				additionalPrefabs.RemoveAt(0);
			}
		}

		//Update the list here, as an object may get destroyed before it gets respawned
		if(delaySpawnTime > 0) {
			delaySpawnTime -= Time.deltaTime;
			if(delaySpawnTime <= 0) {
				DoSpawn();
			}
		}else
		if( spawnedObjects.Count >= maxEntities ){
			// At the cap the check timer is frozen, and pruning a destroyed object spawns
			// rewardObject.
			lastCheckTime += Time.deltaTime;
			if(RemoveNullObjects() && rewardObject != null) {
				GameObject.Instantiate(rewardObject);
			}
			return;
		}else
		if( Time.time - lastCheckTime > checkInterval ){
			Spawn();
		}
	}

	/// <summary>
	/// A batch of prefabs unlocked after unlockTime seconds; -1 limits keep the current values.
	/// </summary>
	[System.Serializable]
	public class SpawnGroup {
		public List<GameObject> prefabs;
		public float unlockTime = 20;
		public int maxEntities = -1;
		public float doubleUpChance = -1;
	}
}
