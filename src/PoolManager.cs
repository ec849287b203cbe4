using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// Hands out copies of the views under Resources/Prefabs, by name, and keeps returned copies for
/// reuse. Sprites come from the atlases under Resources/SpriteAtlas.
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    public delegate void PrefabCall(GameObject prefab, params object[] numStack);

    // Loaded views by Resources path.
    private Dictionary<string, GameObject> mPrefabs = new Dictionary<string, GameObject>();
    // Returned copies waiting for reuse, by view name.
    private Dictionary<string, List<GameObject>> mFree = new Dictionary<string, List<GameObject>>();
    // View name of each copy made here.
    private Dictionary<GameObject, string> mNames = new Dictionary<GameObject, string>();
    private Dictionary<string, SpriteAtlas> mAtlases = new Dictionary<string, SpriteAtlas>();

    /// <summary>
    /// A returned copy of the view, or a new one, under parent (keeping the view's local pose),
    /// active. call gets it with args before this returns; it gets null when there is no such view.
    /// </summary>
    public void GetPrefab(string name, GameObject parent, PrefabType type, PrefabCall call = null, params object[] args)
    {
        GameObject prefab = LoadPrefab(name, type);
        if (prefab == null)
        {
            if (call != null)
            {
                call(null, args);
            }
            return;
        }

        GameObject go = TakeFree(name);
        if (go == null)
        {
            go = NewCopy(name, prefab);
        }
        go.transform.SetParent(parent != null ? parent.transform : null, false);
        go.transform.localPosition = prefab.transform.localPosition;
        go.transform.localRotation = prefab.transform.localRotation;
        go.transform.localScale = prefab.transform.localScale;
        go.SetActive(true);

        if (call != null)
        {
            call(go, args);
        }
    }

    /// <summary>
    /// Makes one copy ahead (its Awake runs) and keeps it for the next GetPrefab.
    /// </summary>
    public void PretreatmentPrefab(string name, PrefabType type)
    {
        // A copy already exists, handed out or kept.
        foreach (KeyValuePair<GameObject, string> item in mNames)
        {
            if (item.Key != null && item.Value == name)
            {
                return;
            }
        }
        GameObject prefab = LoadPrefab(name, type);
        if (prefab == null)
        {
            return;
        }
        RetrunPrefab(NewCopy(name, prefab));
    }

    /// <summary>
    /// Deactivates go and keeps it for reuse. Null, destroyed and already returned objects are
    /// left alone.
    /// </summary>
    public void RetrunPrefab(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        string name;
        if (!mNames.TryGetValue(go, out name))
        {
            name = go.name.Replace("(Clone)", string.Empty).Trim();
            mNames[go] = name;
        }
        List<GameObject> free = GetFreeList(name);
        if (free.Contains(go))
        {
            return;
        }
        go.SetActive(false);
        // Kept under the pool, so it outlives the object it was shown on.
        go.transform.SetParent(transform, false);
        free.Add(go);
    }

    /// <summary>
    /// Returns each object of the list once, then clears the list.
    /// </summary>
    public void RetrunPrefabs(List<GameObject> list)
    {
        if (list == null)
        {
            return;
        }
        GameObject[] items = list.ToArray();
        list.Clear();
        for (int i = 0; i < items.Length; i++)
        {
            RetrunPrefab(items[i]);
        }
    }

    /// <summary>
    /// The sprite of that name in Resources/SpriteAtlas/atlasName, or null.
    /// </summary>
    public Sprite GetSprite(string atlasName, string spriteName)
    {
        SpriteAtlas atlas;
        if (!mAtlases.TryGetValue(atlasName, out atlas) || atlas == null)
        {
            atlas = Resources.Load<SpriteAtlas>("SpriteAtlas/" + atlasName);
            if (atlas == null)
            {
                Debug.LogWarning("PoolManager: no sprite atlas SpriteAtlas/" + atlasName);
                return null;
            }
            mAtlases[atlasName] = atlas;
        }
        return atlas.GetSprite(spriteName);
    }

    private GameObject LoadPrefab(string name, PrefabType type)
    {
        string path = GetFolder(type) + name;
        GameObject prefab;
        if (!mPrefabs.TryGetValue(path, out prefab) || prefab == null)
        {
            prefab = Resources.Load(path) as GameObject;
            if (prefab == null)
            {
                Debug.LogWarning("PoolManager: no view " + path);
                return null;
            }
            mPrefabs[path] = prefab;
        }
        return prefab;
    }

    private GameObject NewCopy(string name, GameObject prefab)
    {
        GameObject go = Instantiate(prefab);
        go.name = name;
        mNames[go] = name;
        return go;
    }

    private GameObject TakeFree(string name)
    {
        List<GameObject> free = GetFreeList(name);
        while (free.Count > 0)
        {
            GameObject go = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            // A kept copy may have been destroyed since.
            if (go != null)
            {
                return go;
            }
        }
        return null;
    }

    private List<GameObject> GetFreeList(string name)
    {
        List<GameObject> free;
        if (!mFree.TryGetValue(name, out free))
        {
            free = new List<GameObject>();
            mFree.Add(name, free);
        }
        return free;
    }

    private static string GetFolder(PrefabType type)
    {
        switch (type)
        {
            case PrefabType.Item:
                return "Prefabs/Item/";
            case PrefabType.Effect:
                return "Prefabs/Effect/";
            case PrefabType.UI:
                return "Prefabs/UI/";
            case PrefabType.UIAnimation:
                return "Prefabs/UIAnimation/";
            case PrefabType.Scene:
                return "Prefabs/Scene/";
            case PrefabType.Sound:
                return "Prefabs/Sound/";
            default:
                return "Prefabs/StageData/";
        }
    }
}
