using UnityEngine;

/// <summary>
/// On a spawner's attachment: Attach, sent by Spawner.TrySpawn with the kid it came with, ties it
/// to that kid, so it goes where the kid goes.
/// </summary>
public class Attachment : MonoBehaviour
{
	void Attach(Player kid)
	{
		transform.parent = kid.transform;
	}
}
