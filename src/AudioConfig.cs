/*
 * Ensures an AudioSource exists on the object through RequireComponent; Awake only looks it up.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Utilities/AudioConfig")]
public class AudioConfig : MonoBehaviour
{
	private void Awake()
	{
		base.GetComponent<AudioSource>();
	}
}
