/*
 * Pools minimap flag objects made from a Resources prefab. Awake builds 50 inactive copies.
 * OutPool pops one, or instantiates a new one when the stack is empty. InPool hides a flag and
 * pushes it back. MiniMap takes flags with OutPool and returns them with InPool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapFlagManager : MonoBehaviour
{
    private GameObject prefab;//为了把预制体只在这个类中实例化，故保存工厂内部实例化的预制体
    /// <summary>
    /// Only the number built up front; OutPool makes more when empty, and InPool keeps those too,
    /// so the stack can grow beyond this.
    /// </summary>
    private int num = 50;//生产多少副本
    public System.Collections.Generic.Stack<GameObject> pool = new Stack<GameObject>();//保存预先生产的预制体

    void Awake()
    {
        prefab = Resources.Load("Perfabs/MiniMap/Flag") as GameObject;
        for (int i = 0; i < num; i++)
        {
            GameObject go = GameObject.Instantiate(prefab);
            go.SetActive(false);
            go.transform.SetParent(transform.parent);//确保我们不会坐到工厂上
            pool.Push(go);
        }
    }

    /// <summary>
    /// 给我们返回一个复制品，实际上是池子中的一个缓存对象
    /// </summary>
    public MiniMapFlag OutPool()
    {
        GameObject result;
        if (pool.Count > 0)
        {
            result = pool.Pop();//从栈顶推出,栈顶的预制体的激活状态为false
            result.SetActive(true);//显示页面挨个激活，再次进入池子之前还需要隐藏页面
        }
        else
        {
            // No SetActive call here, so the new copy keeps the prefab's own active state.
            result = GameObject.Instantiate(prefab);
        }

        result.transform.SetParent(transform.parent);//确保我们不会坐到工厂上
        // SetParent keeps world scale by default, so the local scale is reset to 1.
        result.transform.localScale = Vector3.one;
        return result.GetComponent<MiniMapFlag>();
    }

    /// <summary>
    /// 回收对象
    /// </summary>
    /// <param name="miniMapFlag">Mini map flag.</param>
    public void InPool(MiniMapFlag miniMapFlag)
    {
        // Hides the avatar and attack children so a reused flag starts without leftovers from its
        // previous entity.
        miniMapFlag.HideChildren();
        miniMapFlag.gameObject.SetActive(false);
        miniMapFlag.gameObject.transform.SetParent(transform);
        pool.Push(miniMapFlag.gameObject);
    }
}
