/*
 * Creates and releases the scene objects for Ornaments and keeps a stack pool of chain nodes
 * shared by the OrnamentControllers. Awake preloads 100 inactive nodes unless the game is in
 * online mode. NearGameObject instantiates an ornament object once and wires its controller to the
 * Ornament and to this manager. FarGameObject hands that object's nodes back through BackNode and
 * destroys it. GetNewGameObject lends nodes out; the controller reparents them, and they return
 * here on release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OrnamentManager : MonoBehaviour
{
    /// <summary>
    /// 珍品游戏物体Prefab
    /// </summary>
    GameObject ornamentPrefab;
    /// <summary>
    /// 装备节点
    /// </summary>
    GameObject nodePrefab;

    /// <summary>
    /// 缓冲池
    /// </summary>
    Stack<GameObject> nodePool = new Stack<GameObject>();

    void Awake()
    {
        // In online mode both prefabs stay unassigned and the pool stays empty.
        if (ConfigManager.gameMode == GameMode.Online)
        {
            return;
        }
        ornamentPrefab = ResourcesLoader.Load("Perfabs/Standalone/Ornament");
        nodePrefab = ResourcesLoader.Load("Perfabs/Standalone/OrnamentNode");
        for (int i = 0; i < 100; i++)
        {
            GameObject node = (GameObject)Instantiate(nodePrefab);
            node.SetActive(false);
            node.transform.parent = transform;
            nodePool.Push(node);
        }
    }
    /// <summary>
    /// 创建珍品游戏物体
    /// </summary>
    /// <param name="ornament"></param>
    public void NearGameObject(Ornament ornament)
    {
        if (ornament.GameObject == null)
        {
            ornament.GameObject = (GameObject)Instantiate(ornamentPrefab);
            OrnamentController oController= ornament.GameObject.GetComponent<OrnamentController>();
            oController.ornament = ornament;
            oController.OrnamentManager = this;
            // Parented beside the manager rather than under it, so the manager's children are only
            // pooled nodes.
            ornament.GameObject.transform.parent = transform.parent;
        }
    }
    /// <summary>
    /// 释放珍品游戏物体
    /// </summary>
    /// <param name="ornament"></param>
    public void FarGameObject(Ornament ornament)
    {
        if (ornament.GameObject != null)
        {
            Back(ornament.GameObject);
        }
    }
    private void Back(GameObject ornamentGameobject)
    {
        OrnamentController oController = ornamentGameobject.GetComponent<OrnamentController>();
        for (int i = 0, j = oController.Nodes.Count; i < j; i++)
        {
            BackNode(oController.Nodes[i]);
        }
        Destroy(ornamentGameobject);
    }
    public void BackNode(GameObject nodeGameobject)
    {
        nodeGameobject.SetActive(false);
        // Zero scale keeps a reused node invisible until ReNodeWidth sizes it.
        nodeGameobject.transform.localScale = Vector3.zero;
        nodeGameobject.transform.parent = transform;
        // Sprite and glow child are reset to the plain look so a reused node carries no marker
        // styling.
        nodeGameobject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("FireFlySprites/shengzi");
        nodeGameobject.transform.GetChild(0).gameObject.SetActive(false);
        nodePool.Push(nodeGameobject);
    }
    public GameObject GetNewGameObject()
    {
        GameObject go = null;
        if (nodePool.Count > 0)
        {
            go = nodePool.Pop();
            go.SetActive(true);
        }
        else
        {
            // An empty pool grows by instantiating; the new node joins the pool when it is
            // returned.
            go = (GameObject)Instantiate(nodePrefab);
        }
        return go;
    }
}
