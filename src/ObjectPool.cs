/*
 * Reuses GameObjects by keeping inactive ones in lists keyed by name, with the component that woke
 * last serving as the static instance. getInstance hands out a pooled object or instantiates the
 * prefab, and destroy_usePool deactivates an object and files it under its name. AddFX and
 * CreateInstance load a prefab by name and place it, and AddFX returns its effect to the pool
 * after a delay. With closePoolManager set, objects are always instantiated and destroyed instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance = null;  //静态得到ObjectPool类的实例
    public bool closePoolManager = false;  //是否关闭池管理
    private Dictionary<string, List<GameObject>> objectPool = new Dictionary<string, List<GameObject>>();

    void Awake()
    {
        instance = this;
    }

    //是否存在
    public bool isExist(GameObject go)
    {
        // Pooled objects carry their key as their name, so this finds only objects that are
        // currently pooled.
        if (objectPool.ContainsKey(go.name) && objectPool[go.name].Count > 0 && objectPool[go.name].Contains(go))
            return true;
        return false;
    }

    //取出物体
    public  GameObject getInstance( string name, GameObject prefab = null)
    {
        if (closePoolManager)
        {
            if (prefab == null)
                return null;
            return UnityEngine.Object.Instantiate(prefab);
        }
        if (objectPool.ContainsKey(name) && objectPool[name].Count > 0)
        {
            // The oldest returned object is reused first; it is activated and detached to the
            // scene root.
            GameObject obj = objectPool[name][0];
            objectPool[name].RemoveAt(0);
            obj.SetActive(true);
            obj.transform.SetParent(null);
            return obj;
        }
        if (prefab == null)
            return null;
        return UnityEngine.Object.Instantiate(prefab);
    }

    //销毁物体
    public void destroy_usePool( GameObject obj)
    {
        if (closePoolManager)
        {
            Destroy(obj);
            return;
        }
        // Instantiate names copies "X(Clone)", so "Spark(Clone)" is stored under "Spark", matching
        // the name getInstance is asked for. Returning the same object twice adds it to the list
        // twice.
        string name = obj.name.Replace("(Clone)", string.Empty);
        if (!objectPool.ContainsKey(name))
        {
            objectPool.Add(name, new List<GameObject>());
        }
        objectPool[name].Add(obj);
        obj.SetActive(false);
        obj.name = name;
        obj.transform.SetParent(transform);
    }

    //特效
    public GameObject AddFX(Transform parent,string FXname ,float deleteTime ,bool follow ,Vector3 v3_pos = default(Vector3))
	{
        GameObject FXPrefab = GetInstanceObject.GetPrefab(FXname);
        GameObject FX = ObjectPool.instance.getInstance(FXname, FXPrefab);
        // Deactivating before placement and reactivating after makes the effect go through
        // enabling again at its new position.
        FX.SetActive(false);
        if (follow)
        {
            FX.transform.SetParent(parent);
            FX.transform.localPosition = Vector3.zero;
        }
        else
        {
            FX.transform.position = v3_pos;
        }

        FX.SetActive(true);
        // The effect goes back to the pool after deleteTime seconds; the coroutine lives on this
        // component.
        StartCoroutine(DeleteFX(FX, deleteTime));

        return FX;
    }

    IEnumerator DeleteFX(GameObject FX ,float time)
	{
        yield return new WaitForSeconds(time);
        ObjectPool.instance.destroy_usePool(FX);
	}

    //创建通用模型节点
    public GameObject CreateInstance(Transform parent, string name)
    {
        GameObject prefab = GetInstanceObject.GetPrefab(name);

        GameObject piece = getInstance(name, prefab);

        // With no parent, the object stays where getInstance left it.
        if(parent != null)
        {
            piece.transform.SetParent(parent);
            piece.transform.localPosition = Vector3.zero;
        }

        return piece;
    }
}
