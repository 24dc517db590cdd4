// Stand-in for CFX_SpawnSystem (Cartoon FX effect pool): hands out an inactive pooled copy of the prefab,
// making a new one when none is free.
using System.Collections.Generic;
using UnityEngine;

public class CFX_SpawnSystem
{
	static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	static CFX_SpawnSystem() { Host.Resetting += pools.Clear; }

	public static GameObject GetNextObject(GameObject prefab, bool activateObject = true)
	{
		List<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool)) pools[prefab] = pool = new List<GameObject>();
		pool.RemoveAll(o => !o);
		GameObject obj = pool.Find(o => !o.activeSelf);
		if (!obj) pool.Add(obj = (GameObject)Object.Instantiate(prefab));
		obj.SetActive(activateObject);
		return obj;
	}
}
