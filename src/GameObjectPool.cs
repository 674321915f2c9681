using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses the copies of prefabs loaded by path. DestroyGO hides a copy under a hidden pool root;
/// CreateGO hands it out again, reset, before it instantiates a new one.
/// </summary>
public class GameObjectPool
{
    static GameObjectPool m_instance;

    public static GameObjectPool Instance {
        get {
            if (m_instance == null) {
                m_instance = new GameObjectPool();
            }
            return m_instance;
        }
    }

    GameObject m_root;
    Dictionary<string, GameObject> m_prefabs = new Dictionary<string, GameObject>();
    Dictionary<string, Stack<GameObject>> m_freeObjects = new Dictionary<string, Stack<GameObject>>();
    Dictionary<GameObject, string> m_paths = new Dictionary<GameObject, string>();

    public GameObject CreateGO(string path, Transform parent) {
        checkRoot();
        GameObject prefab;
        if (!m_prefabs.TryGetValue(path, out prefab)) {
            prefab = Resources.Load<GameObject>(path);
            m_prefabs.Add(path, prefab);
        }

        Stack<GameObject> free;
        if (m_freeObjects.TryGetValue(path, out free) && free.Count > 0) {
            GameObject go = free.Pop();
            go.transform.SetParent(parent, false);
            go.transform.localScale = prefab.transform.localScale;
            go.SetActive(true);
            foreach (var mapObject in go.GetComponentsInChildren<BaseMapObject>(true)) {
                // The subclasses' reset leaves out the base one, so a copy that died comes back alive here.
                mapObject.ALIVE = true;
                mapObject.reset();
            }
            return go;
        }

        GameObject created = Object.Instantiate(prefab, parent);
        m_paths[created] = path;
        return created;
    }

    public void DestroyGO(GameObject go) {
        checkRoot();
        string path;
        if (!m_paths.TryGetValue(go, out path)) {
            // Not made here, so there is nothing to reuse it for.
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        go.transform.SetParent(m_root.transform, false);
        Stack<GameObject> free;
        if (!m_freeObjects.TryGetValue(path, out free)) {
            free = new Stack<GameObject>();
            m_freeObjects.Add(path, free);
        }
        free.Push(go);
    }

    /// <summary>
    /// The root is lost when every object is destroyed (a new start); the pooled copies went
    /// with it, so the pool starts over.
    /// </summary>
    void checkRoot() {
        if (m_root != null) {
            return;
        }
        m_prefabs.Clear();
        m_freeObjects.Clear();
        m_paths.Clear();
        m_root = new GameObject("GameObjectPool");
        m_root.SetActive(false);
        Object.DontDestroyOnLoad(m_root);
    }
}
