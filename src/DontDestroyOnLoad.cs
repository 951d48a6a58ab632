/*
 * Keeps its game object alive across scene loads.
 */
using System;
using UnityEngine;

[AddComponentMenu("Utilities/DontDestroyOnLoad")]
public class DontDestroyOnLoad : MonoBehaviour
{
	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.transform.gameObject);
	}
}
