/*
 * Creates and tears down worm game objects and pools their node objects. Awake loads the online or
 * standalone prefabs and pre-fills the pool with 500 hidden nodes. NearGameObject builds a worm's
 * object with a fresh order id, while FarGameObject and Back return its nodes to the pool and
 * destroy the object. GetNewGameObject hands out pooled nodes and BackNode resets and returns
 * them. orderIdSet tracks which order ids in -100..100 are in use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WormManager : BaseManager<Worm>
{

    /// <summary>
    /// Off-screen spot where idle pooled nodes are parked.
    /// </summary>
    public Vector2 hidePositon = new Vector2(-10000, -10000);
    GameObject wormPrefab;
    GameObject nodePrefab;
    public View view;


    Stack<GameObject> nodePool = new Stack<GameObject>();

    HashSet<int> orderIdSet = new HashSet<int>();
 
    int orderIdI = -100;

    protected override void Awake()
    {
        manager = this;
        view = Camera.main.GetComponent<View>();

        if (ConfigManager.isOnline)
        {
            wormPrefab = (GameObject)Resources.Load("Perfabs/Worm");
            nodePrefab = (GameObject)Resources.Load("Perfabs/Node");

        }
        else
        {
            wormPrefab = (GameObject)Resources.Load("Perfabs/Standalone/Worm");
            nodePrefab = (GameObject)Resources.Load("Perfabs/Standalone/Node");
        }

  
        // Pre-filled nodes sit under this manager at the hide position.
        for (int i = 0; i < 500; i++)
        {
            GameObject nodeGameObject = (GameObject)Object.Instantiate(nodePrefab);
            nodeGameObject.transform.parent = transform;
            nodeGameObject.transform.position = hidePositon;
            nodePool.Push(nodeGameObject);
        }

    }




    /// <summary>
    /// Scans upward from the last id for one not in use, wrapping from 100 back to -100, and reuses
    /// the current id if a full lap finds none. For example, with orderIdI at -100 and both -100
    /// and -99 taken, it returns -98.
    /// </summary>
    int CreateNewOrderId()
    {
        int first = orderIdI;
        while (orderIdSet.Contains(orderIdI))
        {
            orderIdI++;
            if (orderIdI > 100)
            {
                orderIdI = -100;
            }

            if (orderIdI == first)
            {
                //没有多余的了，重复都重复用，不管了。
                break;
            }
        }

        orderIdSet.Add(orderIdI);
     
        return orderIdI;
    }

    void DeleteOrderId(int orderId)
    {
        orderIdSet.Remove(orderId);
    }






    /// <summary>
    /// Builds an object only when the worm has none. The order id is assigned before Init runs, and
    /// the object is parented to this manager's parent rather than to the manager itself.
    /// </summary>
    public override void NearGameObject(Worm worm)
    {
        if (worm.GameObject == null)
        {
            worm.GameObject = (GameObject)Object.Instantiate(wormPrefab);
            WormController wormController = worm.GameObject.GetComponent<WormController>();

            wormController.orderId = CreateNewOrderId();
            wormController.SetLogicObject(worm);
            wormController.Init();
            wormController.wormManager = this;
            worm.GameObject.transform.parent = transform.parent;
            
        }

    }
    public override void FarGameObject(Worm worm)
    {
        if (worm.GameObject != null)
        {
            Back(worm.GameObject);
        }

    }
    /// <summary>
    /// Frees the order id, destroys the eye objects and returns every node to the pool. It then
    /// replaces the node list with an empty one so the controller keeps no pooled nodes, and
    /// finally destroys the worm object.
    /// </summary>
    public override void Back(GameObject wormGameobject)
    {
        var worm = wormGameobject.GetComponent<WormController>();
        DeleteOrderId(worm.orderId);


        for (int i = 0, ii = worm.eyes.Count; i < ii; i++)
        {
            Object.Destroy(worm.eyes[i].gameObject);
        }


        for (int i = 0, ii = worm.nodeControllers.Count; i < ii; i++)
        {
            var nodeController = worm.nodeControllers[i];
            //因为odeController.Hide( 会被进入下次)，立刻要开始执行了，所以lateUpdate走到的话，会又放入到池子里。给提前压入吧。
            nodeController.isHide = true;
            BackNode(nodeController.gameObject);
        }
        worm.nodeControllers = new List<NodeController>();
        wormGameobject.SetActive(false);
        Object.Destroy(wormGameobject);
    }




    /// <summary>
    /// Falls back to a fresh instance when the pool is empty; that instance is not parented to this
    /// manager until it passes through BackNode.
    /// </summary>
    public override GameObject GetNewGameObject()
    {
        GameObject nodeGameObject;
        if (nodePool.Count > 0)
        {
            nodeGameObject = nodePool.Pop();
        }
        else
        {
            nodeGameObject = (GameObject)Object.Instantiate(nodePrefab);
            nodeGameObject.transform.position = hidePositon;
        }

        return nodeGameObject;
    }
    /// <summary>
    /// Scaling a node to zero and parking it at the hide position keeps pooled nodes invisible.
    /// Nodes are pushed without any check, so each node must be returned only once.
    /// </summary>
    public void BackNode(GameObject nodeGameobject)
    {

        nodeGameobject.transform.localScale = Vector3.zero;
        nodeGameobject.transform.position = hidePositon;
        nodeGameobject.transform.parent = transform;
        nodePool.Push(nodeGameobject);
    }

}
