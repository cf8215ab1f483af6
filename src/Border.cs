/*
 * Builds the frame of border tiles around a world of a given size. Start loads one prefab per side
 * and measures a top tile. SetWorldSize stores the size and rebuilds every tile. Start has to run
 * first, because the loops step by the measured tile width.
 */
using UnityEngine;
using System.Collections.Generic;

//地图边界，沿世界四周铺设
public class Border : MonoBehaviour
{
    private GameObject borderLeftPrefab;
    private GameObject borderTopPrefab;
    private GameObject borderBottomPrefab;
    private GameObject borderRightPrefab;

    private View view;
    private float borderWidth;
    private float borderHeight;

    uint worldWidth;
    uint worldHeight;

    private List<GameObject> gameObjects = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        borderLeftPrefab = (GameObject)Resources.Load("Perfabs/BorderLeft");
        borderTopPrefab = (GameObject)Resources.Load("Perfabs/BorderTop");
        borderBottomPrefab = (GameObject)Resources.Load("Perfabs/BorderBottom");
        borderRightPrefab = (GameObject)Resources.Load("Perfabs/BorderRight");
        borderWidth = borderTopPrefab.GetComponent<Renderer>().bounds.size.x;
        borderHeight = borderTopPrefab.GetComponent<Renderer>().bounds.size.y;
    }

    /// <summary>
    /// Each call drops the previous border and lays a new one for the new size.
    /// </summary>
    public void SetWorldSize(uint width, uint height)
    {
        worldWidth = width;
        worldHeight = height;
        InitBorder();
    }

    private void InitBorder()
    {
        // Tiles from an earlier call are destroyed and the list is replaced, so repeated calls do
        // not leave stacked borders.
        for (int i = 0, n = gameObjects.Count; i < n; i++)
        {
            Object.Destroy(gameObjects[i]);
        }
        gameObjects = new List<GameObject>();

        // Each run starts one border thickness before the edge and goes past the far edge, so the
        // sides overlap at the corners: worldWidth 100, borderHeight 2 and borderWidth 10 give x =
        // -2, 8, …, 98, which is 11 top tiles.
        for (float i = -borderHeight; i < worldWidth + borderHeight; i += borderWidth)
        {
            GameObject hub = Instantiate(borderTopPrefab);
            hub.transform.position = new Vector3(i, worldHeight);
            hub.transform.parent = transform;
            gameObjects.Add(hub);
        }

        for (float i = -borderHeight; i < worldWidth + borderHeight; i += borderWidth)
        {
            GameObject hub = Instantiate(borderBottomPrefab);
            hub.transform.position = new Vector3(i, 0);
            hub.transform.parent = transform;
            gameObjects.Add(hub);
        }

        // The left and right columns step by the top tile's width, so the side prefabs are assumed
        // to be that long along y.
        for (float i = -borderHeight; i < worldHeight + borderHeight; i += borderWidth)
        {
            GameObject hub = Instantiate(borderLeftPrefab);
            hub.transform.position = new Vector3(0, i);
            hub.transform.parent = transform;
            gameObjects.Add(hub);
        }

        for (float i = -borderHeight; i < worldHeight + borderHeight; i += borderWidth)
        {
            GameObject hub = Instantiate(borderRightPrefab);
            hub.transform.position = new Vector3(worldWidth, i);
            hub.transform.parent = transform;
            gameObjects.Add(hub);
        }
    }
}
