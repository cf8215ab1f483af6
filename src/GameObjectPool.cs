/*
 * Static pool of inactive GameObjects, keyed by clone name. Get pops the first pooled object with
 * the key prefabName + "(Clone)" and reactivates it, or else instantiates from Resources. Return
 * files an object under its current name and deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObjectPool : MonoBehaviour {
    private static GameObjectPool instance;
    private static Dictionary<string, ArrayList> pool = new Dictionary<string, ArrayList>();
    public static GameObjectPool Instance { get { return instance; } set { instance = value; } }
	void Start () {
        Instance = this;
	}

    public static Object Get(string prefabName, Vector3 position, Quaternion rotation)
    {
        // Instantiate appends "(Clone)" to names, so a pooled object is found only if its name was
        // not changed after creation.
        string key = prefabName + "(Clone)";
        Object obj;
        if (pool.ContainsKey(key) && pool[key].Count > 0)
        {       
            ArrayList list = pool[key];
            obj = list[0] as Object;
            // Removes the object from the list, so it cannot be handed out twice.
            list.Remove(obj);
            (obj as GameObject).SetActive(true);
            (obj as GameObject).transform.position = position;
            (obj as GameObject).transform.rotation = rotation;
        }
        else
        {
            obj = Instantiate(Resources.Load(prefabName), position, rotation);
        }
        return obj;
    }

    public static Object Return(GameObject o)
    {
        string prefabName = o.name;
        if (pool.ContainsKey(prefabName))
        {           
            ArrayList list = pool[prefabName];
            list.Add(o);
        }
        else
        {
            pool[prefabName] = new ArrayList(){o};           
        }
        o.SetActive(false);
        return o;
    }
}
