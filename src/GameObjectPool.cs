/*
 * Recycles game objects per prefab instead of creating and destroying them. A pooled object is
 * free while inactive, and callers hand it back by deactivating it. Instantiate reuses the first
 * free one or grows the pool by one. Pooled objects survive scene loads, but every pool is
 * destroyed and emptied when any scene unloads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameObjectPool
{
	static GameObjectPool()
	{
		// The static constructor subscribes once, before the pool is first used.
		SceneManager.sceneUnloaded += GameObjectPool.SceneUnloaded;
	}

	public static void ClearAll()
	{
		foreach (List<GameObject> list in GameObjectPool.gameObjectPool.Values)
		{
			foreach (GameObject obj in list)
			{
				UnityEngine.Object.Destroy(obj);
			}
		}
		GameObjectPool.gameObjectPool.Clear();
	}

	public static void SceneUnloaded(Scene scene)
	{
		GameObjectPool.ClearAll();
	}

	/// <summary>
	/// Tops the pool up to count objects; with forceNewObject, count new objects are added on top
	/// of the existing ones.
	/// </summary>
	public static void InitPool(GameObject prefab, int count = 1, bool forceNewObject = false)
	{
		if (!GameObjectPool.gameObjectPool.ContainsKey(prefab))
		{
			GameObjectPool.gameObjectPool[prefab] = new List<GameObject>();
		}
		int existing = 0;
		if (!forceNewObject)
		{
			existing = GameObjectPool.gameObjectPool[prefab].Count;
		}
		if (existing < count)
		{
			for (int i = existing; i < count; i++)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(prefab);
				// Kept across loads so the pool does not lose members on a scene change;
				// SceneUnloaded still clears them.
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				gameObject.SetActive(false);
				GameObjectPool.gameObjectPool[prefab].Add(gameObject);
			}
		}
	}

	public static GameObject Instantiate(GameObject prefab)
	{
		GameObject gameObject = GameObjectPool.GetNextPoolObject(prefab);
		if (gameObject == null)
		{
			// Every member is in use, so one more is made and the lookup runs again.
			GameObjectPool.InitPool(prefab, 1, true);
			gameObject = GameObjectPool.GetNextPoolObject(prefab);
		}
		return gameObject;
	}

	public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		GameObject gameObject = GameObjectPool.Instantiate(prefab);
		// Placement happens after activation, so components that act on enable see the old
		// position.
		gameObject.transform.position = position;
		gameObject.transform.rotation = rotation;
		return gameObject;
	}

	private static GameObject GetNextPoolObject(GameObject prefab)
	{
		if (GameObjectPool.gameObjectPool.ContainsKey(prefab))
		{
			// A member destroyed with its parent (a retired level segment) leaves the pool.
			GameObjectPool.gameObjectPool[prefab].RemoveAll((GameObject o) => o == null);
			foreach (GameObject gameObject in GameObjectPool.gameObjectPool[prefab])
			{
				// activeSelf is the object's own flag, so a member under an inactive parent still
				// counts as in use.
				if (!gameObject.activeSelf)
				{
					gameObject.SetActive(true);
					return gameObject;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Keyed by the prefab asset; each list holds the clones made from it.
	/// </summary>
	private static Dictionary<GameObject, List<GameObject>> gameObjectPool = new Dictionary<GameObject, List<GameObject>>();
}
