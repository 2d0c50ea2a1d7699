// Stand-in for HierarchicalPrefabUtility of the nested prefab package that
// NestedPrefabSampleSpawner calls; that package can't be had here. It copies the prefab as
// Object.Instantiate does.
using UnityEngine;

public static class HierarchicalPrefabUtility
{
    public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation) =>
        (GameObject)Object.Instantiate(prefab, position, rotation);
}
