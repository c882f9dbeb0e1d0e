// Stand-in for the ObjectPool plug-in (ObjectPoolExtensions): spawns copies of a prefab and keeps recycled ones for reuse.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
    static GameObject root; // "ObjectPool": parent of the recycled copies
    static readonly Dictionary<GameObject, List<GameObject>> recycledOf = new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);
    static readonly HashSet<GameObject> recycled = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);

    public static GameObject Spawn(this GameObject prefab)
    {
        GameObject obj = Take(prefab);
        obj.transform.SetParent(null);
        obj.transform.position = prefab.transform.position;
        Activate(obj);
        return obj;
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        GameObject obj = Take(prefab);
        obj.transform.SetParent(null);
        obj.transform.position = position;
        Activate(obj);
        return obj;
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        GameObject obj = Take(prefab);
        obj.transform.SetParent(parent);
        obj.transform.localPosition = prefab.transform.localPosition;
        Activate(obj);
        return obj;
    }

    public static void Recycle(this GameObject obj)
    {
        if (obj == null)
            return;
        CheckSceneReset();
        GameObject prefab;
        if (!prefabOf.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }
        if (!recycled.Add(obj))
            return;
        obj.SetActive(false);
        if (root == null)
            root = new GameObject("ObjectPool");
        obj.transform.SetParent(root.transform);
        recycledOf[prefab].Add(obj);
    }

    public static void Recycle<T>(this T component) where T : Component
    {
        if (component != null)
            Recycle(component.gameObject);
    }

    // Active at the end, even when its Awake (run by this activation) deactivated it.
    static void Activate(GameObject obj)
    {
        obj.SetActive(true);
        if (!obj.activeSelf)
            obj.SetActive(true);
    }

    // A recycled copy of the prefab that still exists, else a new copy (taken into the pool's books).
    static GameObject Take(GameObject prefab)
    {
        CheckSceneReset();
        List<GameObject> list;
        if (!recycledOf.TryGetValue(prefab, out list))
            recycledOf[prefab] = list = new List<GameObject>();
        while (list.Count > 0)
        {
            GameObject obj = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            recycled.Remove(obj);
            if (obj != null)
                return obj;
            prefabOf.Remove(obj);
        }
        GameObject copy = Object.Instantiate(prefab);
        prefabOf[copy] = prefab;
        return copy;
    }

    // The scene reset destroyed the pool's root with everything else: forget the old scene's copies.
    static void CheckSceneReset()
    {
        if (!ReferenceEquals(root, null) && root == null)
        {
            root = null;
            recycledOf.Clear();
            prefabOf.Clear();
            recycled.Clear();
        }
    }
}
