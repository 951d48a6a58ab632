/*
 * Fires projectile at most once per shootInterval seconds, one unit above the shooter, aimed along
 * the given velocity tilted up by 1.9.
 */
using UnityEngine;

public class Shooter : MonoBehaviour {

	public GameObject projectile;
	public float shootInterval = 2f;
	float lastShotTime = 0f;

	// Update is called once per frame
	void Update () {
	
	}

	public void Shoot( Vector3 velocity ){
		if( Time.time - lastShotTime > shootInterval ){
			lastShotTime = Time.time;
			GameObject.Instantiate(projectile, transform.position + new Vector3(0,1f,0), Quaternion.LookRotation(velocity + new Vector3(0, 1.9f,0)));
		}
	}
}
