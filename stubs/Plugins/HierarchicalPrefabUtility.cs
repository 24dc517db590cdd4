// Stand-in for HierarchicalPrefabUtility (nested prefab instantiation): a plain copy of the whole prefab.
using UnityEngine;

public static class HierarchicalPrefabUtility
{
	public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation)
	{
		return Object.Instantiate(prefab, position, rotation);
	}
}
