using UnityEngine;

/// <summary>
/// A character's face: a renderer showing one of its face textures.
/// </summary>
public class Face : MonoBehaviour
{
	public Texture[] textures;

	public void SetTexture(int i)
	{
		GetComponent<Renderer>().material.mainTexture = textures[i];
	}
}
