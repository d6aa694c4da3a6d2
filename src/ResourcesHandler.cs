/*
 * Loads prefab assets by path from Resources, keeps each loaded asset in a cache keyed by that
 * path, and gets instances of it through PrefabsFactory's pools. Awake sets Me and creates the
 * cache, so it must run before any static call. ClearPrefab clears the pool for a path, drops the
 * cached asset and then asks Unity to unload unused assets.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourcesHandler : Singleton<ResourcesHandler>
{
	private Dictionary<string, GameObject> prefabsReferences;
	
	private void Awake()
	{
		Me = this;
		prefabsReferences = new Dictionary<string, GameObject>();
	}

	public static GameObject Instantiate(string resourcesPath)
	{
		GameObject sample;
		if(!Me.prefabsReferences.TryGetValue(resourcesPath, out sample))
		{
			// Only the first request for a path reads from Resources; later requests reuse the
			// cached asset. A path that fails to load logs a warning, returns null and is not
			// cached.
			sample = Resources.Load(resourcesPath, typeof(GameObject)) as GameObject;
			if(sample == null)
			{
				MyDebug.LogWarning("Prefab at the path: "+resourcesPath+" is not available!");
				return null;
			}
			Me.prefabsReferences.Add(resourcesPath, sample);
		}
		return PrefabsFactory.Instantiate(sample);
	}

	public static GameObject Instantiate(string resourcesPath, Transform parent, Vector3 position)
	{
		GameObject newObj = Instantiate(resourcesPath);
		newObj.transform.SetParent(parent);
		newObj.transform.position = position;
		return newObj;
	}

	public static void Destroy(GameObject instance)
	{
		PrefabsFactory.Destroy(instance);
	}

	/// <summary>
	/// Delete all Instance with these resources path and unload all not used assets!
	/// </summary>
	/// <param name="resourcesPath">Resources path.</param>
	public static void ClearPrefab(string resourcesPath)
	{
		GameObject sample;
		if(Me.prefabsReferences.TryGetValue(resourcesPath, out sample))
		{
			PrefabsFactory.Clear(sample);
			// Destroy goes through PrefabsFactory.Destroy, which acts only on objects that a pool
			// registered as its copies.
			Destroy(sample);
			Me.prefabsReferences.Remove(resourcesPath);
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Loads and caches the asset just as Instantiate does, so a later Instantiate for the same
	/// path skips loading.
	/// </summary>
	public static bool IsAvailable(string resourcesPath)
	{
		GameObject po;
		if(!Me.prefabsReferences.TryGetValue(resourcesPath, out po))
		{
			po = Resources.Load(resourcesPath, typeof(GameObject)) as GameObject;
			if(po == null)
			{
				MyDebug.LogWarning("Prefab at the path: "+resourcesPath+" is not available!");
				return false;
			}
			Me.prefabsReferences.Add(resourcesPath, po);
		}
		return true;
	}
}
