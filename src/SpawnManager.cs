/*
 * Drives a set of Spawners, calling one Spawn per interval, either cycling in order or picking at
 * random, with a doubleChance of a second spawner firing too. While preventionSpawner holds
 * objects, or is within 0.5 s after its check or 0.9 s before the next, nothing spawns.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour {

	public Spawner[] spawners;
	public Spawner preventionSpawner;
	public bool random;
	public float spawnInterval = 3f;
	float lastSpawnTime = -0.5f;

	int lastSpawner = 0;
	int spawns = 0;
	public float doubleChance;
	public float playerCountFactor = 0.2f;
	public float initialSpawnDelay = 0;

	// Use this for initialization
	void Start () {
		lastSpawnTime = Time.time;
		lastSpawnTime += initialSpawnDelay;
	}

	// Update is called once per frame
	void Update () {

		if( preventionSpawner != null ){
			if( preventionSpawner.SpawnedObjectCount > 0 || preventionSpawner.SpawnedTimer > preventionSpawner.checkInterval - 0.9f || preventionSpawner.SpawnedTimer < 0.5f ){
				return;
			}
		}
		// Each player beyond three adds playerCountFactor seconds; e.g. interval 3, six players,
		// factor 0.2 gives 3.6 s.
		if( Time.time - lastSpawnTime > spawnInterval + Mathf.Clamp( Player.all.Count - 3, 0, 50.0f) * playerCountFactor ){
			lastSpawnTime = Time.time;
			if( random ){
				int rand = Random.Range(0,spawners.Length);
				// Up to three rerolls try to avoid repeating the same spawner.
				for(int i = 0; i < 3 && rand == lastSpawner; i++){
					rand = Random.Range(0,spawners.Length);
				}
				lastSpawner = rand;

				if(Random.Range(0.0f, 1.0f) < doubleChance) {
					
					// The extra spawner gets three tries to differ from the chosen one, and may be
					// skipped.
					for(int i = 0; i < 3; i++){
						rand = Random.Range(0,spawners.Length);
						if( rand != lastSpawner ) {
							spawners[rand].Spawn();
							break;
						}
					}
				}
			}else{
				lastSpawner ++;
				if( lastSpawner >= spawners.Length ){
					lastSpawner = 0;
				}
				// An inactive spawner sends the cycle back to index 0.
				if(!spawners[ lastSpawner ].gameObject.activeSelf){
					lastSpawner = 0;
				}
			}
			if(spawners[lastSpawner].Spawn()){
				spawns ++;
			}
		}

	}
}
