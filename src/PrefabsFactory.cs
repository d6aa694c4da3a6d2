/*
 * Keeps reusable pools of inactive copies of sample objects so that callers can get and return
 * objects instead of creating and destroying them. A single scene instance, reached through the
 * static Instance, holds two maps: one from each sample to its Prefab pool and one from each
 * pooled copy back to the pool that made it. The static Instantiate overloads find or create the
 * pool for a sample and take a free copy from it. Destroy looks the copy up and returns it to its
 * pool. Awake must run before any of these static calls, because it sets Instance and creates both
 * maps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrefabsFactory : MonoBehaviour
{
	private const int defaultStartCount = 1;
	
	[SerializeField]
	private Prefab[] prefabs;

	private Dictionary<GameObject, Prefab> sampleToPrefabMap;
	private Dictionary<GameObject, Prefab> instanceToPrefabMap;

	public static PrefabsFactory Instance;

	private void Awake()
	{
		// A second factory only logs an error; it still replaces Instance, and its own maps take
		// over from the earlier ones.
		if(Instance != null)
		{
			MyDebug.LogError("Only One PrefabsFactory is allowed! Check your scene and validate instances of this class!");
		}
		Instance = this;
		// For a Fast Access we store direct Links further
		sampleToPrefabMap = new Dictionary<GameObject, Prefab>();
		instanceToPrefabMap = new Dictionary<GameObject, Prefab>();
	}

	private void InitPrefab(Prefab p)
	{
		if(p.sampleGO != null)
		{
			// Each pool gets its own "_Warehouse" child under the factory, and every inactive copy
			// of that sample is kept under it.
			p.parent = new GameObject(p.sampleGO.name+"_Warehouse");
			p.parent.transform.SetParent(this.transform);
			p.parent.transform.localPosition = Vector3.zero;
			p.freeGO = new LinkedList<GameObject>(); p.usedGO = new LinkedList<GameObject>();
			for(int i = 0; i < p.startCount; i++)
			{
				p.CreateNewInstance();
			}
			// Registered only after the start copies exist, so a sample with a null sampleGO is
			// never put in the map.
			sampleToPrefabMap.Add(p.sampleGO, p);
		}
	}

	private Prefab CreateNewPrefab(GameObject sample, int maxCount = 1)
	{
		Prefab p = new Prefab();
		p.sampleGO = sample;
		p.startCount = maxCount;
		InitPrefab(p);
		return p;
	}

	#region instantiating / destroying
	/// <summary>
	/// maxCount is used only when the first call for a sample creates its pool, where it becomes
	/// that pool's startCount; later calls for the same sample ignore it. For example, a first call
	/// with maxCount 3 builds three inactive copies and hands one out, which leaves two free and
	/// one used.
	/// </summary>
	public static GameObject Instantiate(GameObject sample, int maxCount = 1)
	{
		Prefab p;
		if(Instance.sampleToPrefabMap.ContainsKey(sample))
		{
			p = Instance.sampleToPrefabMap[sample];
		} else {
			p = Instance.CreateNewPrefab(sample, maxCount);
		}
		return p.GetInstance();
	}

	public static GameObject Instantiate(GameObject sample, Vector3 position, Quaternion rotation)
	{
		GameObject newObj = Instantiate(sample);
		newObj.transform.position = position;
		newObj.transform.rotation = rotation;
		return newObj;
	}

	public static GameObject Instantiate(GameObject sample, Vector3 position)
	{
		GameObject newObj = Instantiate(sample);
		newObj.transform.position = position;
		return newObj;
	}

	/// <summary>
	/// The copy is parented first and then moved to the world origin, not to the parent's origin.
	/// </summary>
	public static GameObject Instantiate(GameObject sample, Transform parent)
	{
		GameObject newStone = Instantiate(sample);
		newStone.transform.SetParent(parent);
		newStone.transform.position = new Vector3(0,0,0);
		return newStone;
	}

	public static GameObject Instantiate(GameObject sample, Transform parent, Vector3 position)
	{
		GameObject newStone = Instantiate(sample);
		newStone.transform.SetParent(parent);
		newStone.transform.position = position;
		return newStone;
	}

	public static GameObject Instantiate(GameObject sample, Vector3 position, Quaternion rotation, Transform parent)
	{
		GameObject newStone = Instantiate(sample);
		newStone.transform.SetParent(parent);
		newStone.transform.position = position;
		newStone.transform.rotation = rotation;
		return newStone;
	}

	public static void Destroy(GameObject go)
	{
		// Objects that were not made by a pool are ignored, so a plain object passed here is
		// neither destroyed nor changed.
		if(Instance.instanceToPrefabMap.ContainsKey(go))
		{
			Prefab p = Instance.instanceToPrefabMap[go];
			// Tweens still running on the copy are stopped so they do not keep moving it while it
			// sits in the pool.
			iTween.Stop(go);
			bTween.instance.Stop(go);
			p.Destroy(go);
		}
	}

	public static void Destroy(GameObject go, float delay)
	{
		// The delay runs as a coroutine on the factory object, so the copy is returned only while
		// that object stays active.
		Instance.StartCoroutine(DestroyWithDelay(go, delay));
	}

	private static IEnumerator DestroyWithDelay(GameObject go, float delay)
	{
		yield return new WaitForSeconds(delay);
		Destroy(go);
	}

	#endregion
	#region handling prefabs

	public static void AddNewInstance(GameObject instance, Prefab p)
	{
		// Called by Prefab.CreateNewInstance for each new copy, so that Destroy can later find the
		// pool from the copy alone.
		Instance.instanceToPrefabMap.Add(instance, p);
	}

	public static void DestroyAll()
	{
		foreach(Prefab p in Instance.sampleToPrefabMap.Values)
		{
			p.DestroyAll();
		}
	}

	private void ActiveAll()
	{
		foreach(Prefab p in sampleToPrefabMap.Values)
		{
			p.ActiveAll();
		}
	}

	public static void Clear(GameObject prefab)
	{
		Prefab po;
		if(Instance.sampleToPrefabMap.TryGetValue(prefab, out po))
		{
			// A pool is cleared only when none of its copies are in use. Its free copies are first
			// removed from the reverse map, so the destroyed objects are no longer in it.
			if(po.CanBeCleared())
			{
				for(LinkedListNode<GameObject> go = po.freeGO.First; go != null; go = go.Next)
				{
					Instance.instanceToPrefabMap.Remove(go.Value);
				}
				po.Clear();
			}
		}
	}

	public static void Clear()
	{
		foreach(Prefab p in Instance.sampleToPrefabMap.Values)
		{
			// Each Prefab.Clear logs an error and keeps its copies while any are in use, but both
			// maps are emptied either way.
			p.Clear();
		}
		Instance.sampleToPrefabMap.Clear();
		Instance.instanceToPrefabMap.Clear();
	}
	#endregion

	/// <summary>
	/// Data Structure
	/// </summary>
	[System.Serializable]
	public class Prefab
	{
		public GameObject          sampleGO;
		[HideInInspector]
		public GameObject          parent;
		[HideInInspector]
		public LinkedList<GameObject> freeGO; // Unused Instances - set inactive and put in free.
		[HideInInspector]
		public LinkedList<GameObject> usedGO; 
		public int startCount = 1; // will start with that count

		public GameObject GetInstance()
		{
			// Copies are taken from the front of the free list, and returned copies go on its end.
			if(freeGO.Count > 0)
			{
				GameObject go = freeGO.First.Value;
				freeGO.RemoveFirst();
				usedGO.AddLast(go);
				go.SetActive(true);
				return go;
			} else {
				// create more instances because there are no more available!
				for(int i = 0; i < startCount; i++)
				{
					// When the pool is empty it grows by startCount copies. startCount must be at
					// least one for First to exist after this loop.
					CreateNewInstance();
				}
				// Now we should have some free instances!
				GameObject go = freeGO.First.Value;
				freeGO.RemoveFirst();
				usedGO.AddLast(go);
				go.SetActive(true);
				return go;
			}
		}

		public void CreateNewInstance()
		{
			// The copy is made inactive and placed at its warehouse's origin, so it stays hidden
			// until GetInstance activates it.
			GameObject go = MonoBehaviour.Instantiate(sampleGO, sampleGO.transform.position, sampleGO.transform.rotation);
			go.transform.SetParent(parent.transform); 
			go.transform.localPosition = Vector3.zero;
			go.SetActive(false);
			freeGO.AddLast(go);
			PrefabsFactory.AddNewInstance(go, this);
		}

		//Parent has to be known to use this method!
		public void Destroy(GameObject go)
		{
			if(go != null && parent != null)
			{
				go.transform.SetParent(parent.transform);
				go.transform.localPosition = Vector3.zero;
				// Scale is reset because the copy may have been resized while it was in use.
				go.transform.localScale = Vector3.one;
				go.SetActive(false);
				// The copy goes back on the free list only if it was on the used list, so
				// returning the same copy twice does not add it to the free list twice.
				if(usedGO.Remove(go))
				{
					freeGO.AddLast(go);
				}
			}
		}

		public void DestroyAll()
		{
			// Works on a copy of the list, because Destroy removes items from usedGO while the
			// loop is still running.
			LinkedList<GameObject> go = new LinkedList<GameObject>(usedGO);
			for(LinkedListNode<GameObject> g = go.First; g != null; g = g.Next)
			{
				Destroy(g.Value);
			}
			go.Clear();
		}

		public void Active(GameObject go)
		{
			go.SetActive(true);
			// Active assumes the copy is currently free. A copy that is not on the free list would
			// still be added to the used list.
			freeGO.Remove(go);
			usedGO.AddLast(go);
		}

		public void ActiveAll()
		{
			LinkedList<GameObject> go = new LinkedList<GameObject>(freeGO);
			for(LinkedListNode<GameObject> g = go.First; g != null; g = g.Next)
			{
				Active(g.Value);
			}
			go.Clear();
		}

		public bool CanBeCleared()
		{
			return usedGO.Count == 0;
		}

		public void Clear()
		{
			if(!CanBeCleared())
			{
				MyDebug.LogError("Some gameobjects are still being used. Clearing prefab handler is not possible.");
			} else {
				LinkedList<GameObject> go = new LinkedList<GameObject>(freeGO);
				for(LinkedListNode<GameObject> g = go.First; g != null; g = g.Next)
				{
					// Only free copies are destroyed here, which is why the used list must already
					// be empty.
					Object.Destroy(g.Value);
				}
				freeGO.Clear();
			}
		}
	}
}
