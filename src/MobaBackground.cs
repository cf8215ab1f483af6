/*
 * Tiles the MOBA map background from a 25×25 grid of 200-unit sprites (bg_1 to bg_625), showing
 * only cells near the camera. Each frame, the camera's visible rectangle is turned into row and
 * column ranges with a margin. Newly visible cells get a block taken from a pool or newly
 * instantiated. Blocks whose cells left the range go back into the pool, keeping their last
 * position and sprite until reused.
 */
using UnityEngine;
using System.Collections.Generic;


public class MobaBackground : MonoBehaviour
{
    private Transform pos;
    private float num;
    private List<Sprite> mapSprite = new List<Sprite>();
    private List<GameObject> bgList = new List<GameObject>();
    private Dictionary<Vector2, GameObject> bgBlockList = new Dictionary<Vector2, GameObject>();
    private GameObject bgBlockPrefab;
    private List<Vector2> removeList;
    // Use this for initialization
    void Start()
    {
        // Sprite k is bg_k, so cell (row i, column j) uses index (i-1)*25 + j-1, with row 1 at the
        // top of the world.
        for (int i = 1; i <= 625; i++)
        {
            mapSprite.Add(Resources.Load<Sprite>("mapImage/images/bg_" + i));
        }
        bgBlockPrefab = (GameObject)Resources.Load("Perfabs/bg");
        pos = Camera.main.transform;
        // The aspect ratio is computed only here, so later resolution changes do not widen or
        // narrow the tiled area.
        num = (float)Screen.width / Screen.height;

        Debug.Log(Screen.width + "   " + Screen.height);
        Debug.Log(ConfigManager.worldHeightMoba + "   " + ConfigManager.worldWidthMoba);
        float Orthographic = Camera.main.orthographicSize;
        float horizontalOrthographic = Orthographic * num;
        GetMapSprite(pos.position, horizontalOrthographic, Orthographic);
    }

    // Update is called once per frame
    void Update()
    {
        float Orthographic = Camera.main.orthographicSize;
        float horizontalOrthographic = Orthographic * num;
        GetMapSprite(pos.position, horizontalOrthographic, Orthographic);
    }

    private void GetMapSprite(Vector3 pos, float Xsize, float Ysize)
    {
        // Rows count downward from the world's top: y is the distance from the top to the view's
        // bottom edge, and Y is the distance to its top edge.
        float y = ConfigManager.worldHeightMoba - (pos.y - Ysize);
        float Y = ConfigManager.worldHeightMoba - (pos.y + Ysize);
        float X = pos.x + Xsize;
        float U = pos.x - Xsize;

        // The XIndex values bound rows and the YIndex values bound columns, each with a margin.
        // For worldHeightMoba 5000, camera y 2500 and half-height 300, y = 2800 and Y = 2200,
        // giving rows 12 to 16.
        int maxXIndex = (int)(y / 200) + 2;
        int minXIndex = (int)(Y / 200) + 1;
        int maxYIndex = (int)(X / 200) + 2;
        int minYIndex = (int)(U / 200);

        // Clamping to 1..25 keeps every computed sprite index within the 625 loaded sprites.
        maxXIndex = maxXIndex >= 25 ? 25 : maxXIndex;
        minXIndex = minXIndex <= 1 ? 1 : minXIndex;
        maxYIndex = maxYIndex >= 25 ? 25 : maxYIndex;
        minYIndex = minYIndex <= 1 ? 1 : minYIndex;
        // Starts with every placed cell. Cells still in view are struck off below, and whatever
        // remains has scrolled out.
        removeList = new List<Vector2>(bgBlockList.Keys);
        for (int i = minXIndex; i <= maxXIndex; i++)
        {
            for (int j = minYIndex; j <= maxYIndex; j++)
            {
                Vector2 index = new Vector2(i, j);
                if (!bgBlockList.ContainsKey(index))
                {
                    GameObject bgBlock;
                    // Reuses the first pooled block before instantiating a new one. The Remove
                    // below takes it out of the pool.
                    if (bgList.Count != 0)
                    {
                        bgBlock = bgList[0];
                    }
                    else
                    {
                        bgBlock = GameObject.Instantiate(bgBlockPrefab);
                    }
                    bgBlock.transform.parent = gameObject.transform;
                    // Cell centre: x = j*200-100, y = height - (i*200-100). Cell (1,1) sits at
                    // (100, height-100).
                    bgBlock.transform.position = new Vector3(j * 200 - 100, ConfigManager.worldHeightMoba - (i * 200 - 100), 0);
                    bgBlock.GetComponent<SpriteRenderer>().sprite = mapSprite[(i - 1) * 25 + j - 1];
                    bgList.Remove(bgBlock);
                    bgBlockList.Add(index, bgBlock);
                }
                else
                {
                    removeList.Remove(index);
                }
            }
        }
        // Freed blocks stay active where they were and are only moved when another cell reuses
        // them.
        for (int i = 0; i < removeList.Count; i++)
        {
            GameObject bgBlock = bgBlockList[removeList[i]];
            bgBlockList.Remove(removeList[i]);
            bgList.Add(bgBlock);
        }
    }
}
