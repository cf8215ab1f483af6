/*
 * Tiles a background sprite under the camera so the visible area is always covered, with the
 * sprite chosen by game mode. Start loads the block prefab, picks its sprite and measures one
 * block. Every frame Update reads the camera's sight size from View and keeps a grid of block
 * instances just large enough to cover it. Blocks are only added, removed and re-laid out when the
 * block count changes. The whole layer is then snapped to a multiple of the block size at the
 * camera's lower-left corner.
 */
using UnityEngine;
using System.Collections.Generic;

//背景缓存，铺满摄像机视窗
public class Background : MonoBehaviour
{
    /// <summary>
    /// Bgl.
    /// 背景的格子
    /// </summary>
    [SerializeField]
    private Sprite MobaBg;
    [SerializeField]
    private Sprite Bg;

    private GameObject bgBlockPrefab;
    private List<GameObject> bgBlockList = new List<GameObject>();

    private View view;
    private float bgHeight;

    private float bgWidth;

    // Use this for initialization
    void Start()
    {
        // The sprite is set on the loaded prefab before any Instantiate call, so every block
        // cloned later shows the chosen sprite; bgWidth and bgHeight are also measured from this
        // prefab.
        bgBlockPrefab = (GameObject)Resources.Load("Perfabs/bg");
        if (ConfigManager.gameMode == GameMode.Moba)
        {
            bgBlockPrefab.GetComponent<SpriteRenderer>().sprite = MobaBg;
        }
        else
        {
            bgBlockPrefab.GetComponent<SpriteRenderer>().sprite = Bg;
        }
        view = GameObject.Find("Main Camera").GetComponent<View>();
        bgWidth = bgBlockPrefab.GetComponent<Renderer>().bounds.size.x;
        bgHeight = bgBlockPrefab.GetComponent<Renderer>().bounds.size.y;
    }

    // Update is called once per frame
    void Update()
    {
        // Both sight values are ushort, so halving them is integer division: a sight width of 21
        // gives an offset of 10, not 10.5.
        ushort[] tempSize = view.GetSightSize();
        RefreshBGLayerSize(tempSize[0], tempSize[1]);
        RefreshBgLayerPosition(view.transform.position.x - tempSize[0] / 2, view.transform.position.y - tempSize[1] / 2);
    }

    private void RefreshBGLayerSize(ushort sightWidth,ushort sightHeight)
    {
        // The two extra columns cover partial blocks at both edges, because the layer origin snaps
        // down by up to one block: sight width 20 with bgWidth 6 gives floor(3.33) + 2 = 5
        // columns.
        int xNum = Mathf.FloorToInt(sightWidth / bgWidth) + 2;
       
        int yNum = Mathf.FloorToInt(sightHeight / bgHeight) + 2;
        
        // The check uses only the product xNum * yNum, so the grid is rebuilt and re-laid out only
        // on frames where the total block count changes.
        if (bgBlockList.Count != xNum * yNum)
        {
            SetBgBlockNum(xNum, yNum);
            AdjustBgBlockPosition(xNum, yNum);
        }
       
    }

    //设置背景图片的数目为指定数
    private void SetBgBlockNum(int xNum,int yNum)
    {
        int bgBlockNum = xNum * yNum;
        if (bgBlockList.Count > bgBlockNum)
        {
            // Surplus blocks are destroyed from the end of the list, so the blocks that stay keep
            // their indices.
            for (int i = bgBlockList.Count, k = bgBlockNum; i > k; i--)
            {
                Object.Destroy(bgBlockList[i - 1]);
                bgBlockList.RemoveAt(i - 1);
            }
        }
        else if (bgBlockList.Count < bgBlockNum)
        {
            for (int i = bgBlockList.Count, k = bgBlockNum; i < k; i++)
            {
                GameObject hub = Instantiate(bgBlockPrefab);
                hub.transform.parent = transform;
                bgBlockList.Add(hub);
            }
        }
    }

    //调整背景背景图片的总数后，将重新定位每一张背景图片
    private void AdjustBgBlockPosition(int xNum,int yNum)
    {
        for (int i = 0; i < xNum; i++)
        {
            for (int j = 0; j < yNum; j++)
            {
                // Index j * xNum + i stores the grid row by row, with i stepping along x and j
                // along y, in local coordinates under this object.
                bgBlockList[(j * xNum + i)].transform.localPosition = new Vector3(i * bgWidth, j * bgHeight);
            }
        }
    }

    //设置整个背景层的位置
    private void RefreshBgLayerPosition(float x,float y)
    {
        // Flooring keeps the layer on a block-sized lattice, so the tiles stay fixed in the world
        // while the camera moves: x = -7 with bgWidth 6 gives floor(-1.17) = -2, so posX = -12.
        float posX = Mathf.FloorToInt(x / bgWidth) * bgWidth;
        float posY = Mathf.FloorToInt(y / bgHeight) * bgHeight;
        transform.position = new Vector3(posX, posY);
    }
}
