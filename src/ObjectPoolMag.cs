using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ObjectPoolMag : MonoBehaviour
{
    public static ObjectPoolMag _instance;

    /// <summary>
    /// Stacks are keyed by a string: the prefab name, an explicit key or the object's name, so Get
    /// and Return must use the same key for reuse.
    /// </summary>
    private Dictionary<string, Stack> pool = new Dictionary<string, Stack>();
    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// 获取对象
    /// </summary>
    /// <param name="prefab">预设件</param>
    /// <param name="position">位置</param>
    public GameObject Get(string prefabName,Transform _trans)
    {
        return Get(prefabName,_trans.position, _trans.rotation);
    }
    /// <summary>
    /// 获取对象
    /// </summary>
    /// <param name="prefab">预设件</param>
    /// <param name="position">位置</param>
    public GameObject Get(string prefabName, Vector3 position, Quaternion rotation, string _key="")
    {
        // An empty key means the pool name is the prefab name; a new instance is loaded from
        // Resources/Prefabs/ when the stack is empty.
        var keyName = (_key == "") ? prefabName : _key;
        GameObject go;
        if (pool.ContainsKey(keyName) && pool[keyName].Count > 0)//如果有该prefab对象池&&有该对象
        {
            go = pool[keyName].Pop() as GameObject;//获取对象
            go.SetActive(true);//激活对象
            go.transform.position = position;//更新属性
            go.transform.rotation = rotation;
        }
        else
        {
            go = Instantiate(Resources.Load("Prefabs/" + prefabName), position, rotation) as GameObject;
        }
        return go;
    }

    public GameObject Get(GameObject prefab, Transform _trans)
    {
        return Get(prefab, _trans.position, _trans.rotation);
    }
    /// <summary>
    /// 获取对象
    /// </summary>
    /// <param name="prefab">预设件</param>
    /// <param name="position">位置</param>
    public GameObject Get(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        // Instantiate appends "(Clone)" to the instance name; Return(go) without a key drops it, so
        // it files the instance under prefab.name again.
        string name = prefab.name;
        GameObject go;
        if (pool.ContainsKey(name) && pool[name].Count > 0)//如果有该prefab对象池&&有该对象
        {
            go = pool[name].Pop() as GameObject;//获取对象
            go.SetActive(true);//激活对象
            go.transform.position = position;//更新属性
            go.transform.rotation = rotation;
        }
        else
        {
            go = Instantiate(prefab, position, rotation) as GameObject;
        }
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// 存放对象
    /// </summary>
    /// <param name="go"></param>
    public void Return(GameObject go)
    {
        string name = go.name.Replace("(Clone)", "");
        Return(go, name);
    }

    public void Return(GameObject go, string key)
    {
        if (pool.ContainsKey(key))
        {
            pool[key].Push(go);
        }
        else
        {
            // The first Return for a key creates its stack.
            pool[key] = new Stack();
            pool[key].Push(go);
        }
        // Deactivated after being pushed; Get reactivates it on reuse.
        go.SetActive(false);
    }

}
