using UnityEngine;

/// <summary>
/// Added by a Spawner to a kid that walks on: it walks the object across the floor to the x and z
/// of targetOffset, then turns the kid's Player on and removes itself.
/// </summary>
public class Walker : MonoBehaviour
{
	public Vector3 targetOffset;
	public float speed = 2f;

	void Update()
	{
		Vector3 pos = transform.position;
		Vector3 target = new Vector3(targetOffset.x, pos.y, targetOffset.z);
		transform.position = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, target) < 0.001f)
		{
			Player p = GetComponent<Player>();
			if (p != null)
			{
				p.enabled = true;
			}
			Destroy(this);
		}
	}
}
