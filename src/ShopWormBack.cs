/*
 * Covers the camera's view in the shop with a grid of copies of the Resources prefab Perfabs/bg.
 * Each frame, Update works out the view size in world units and grows or shrinks the block list to
 * fit it. When the count changes, it lays the blocks out as a grid. It then moves this layer to
 * the tile-aligned corner just below and left of the view.
 */
using UnityEngine;

public class ShopWormBack : MonoBehaviour {
    private GameObject bgBlockPrefab;
    System.Collections.Generic.List<GameObject> bgBlockList = new System.Collections.Generic.List<GameObject>();
    private float bgHeight;
    private float bgWidth;

	// Use this for initialization
	void Start () {
        bgBlockPrefab = (GameObject)Resources.Load("Perfabs/bg");
        bgWidth = bgBlockPrefab.GetComponent<Renderer>().bounds.size.x;	
        bgHeight = bgBlockPrefab.GetComponent<Renderer>().bounds.size.y;	
	}
	
	// Update is called once per frame
	void Update () {
        ushort[] sightWHArr = new ushort[2];
        // View width and height in world units, cut to whole units by the ushort cast; for
        // example, orthographic size 5 on a 16:9 screen gives 17 by 10.
        sightWHArr[0] = (ushort)(Camera.main.orthographicSize * 2 * Screen.width / Screen.height);
        sightWHArr[1] = (ushort)(Camera.main.orthographicSize * 2);

        RefreshBGLayerSize(sightWHArr[0], sightWHArr[1]);

        // The halves use integer division, so 17 / 2 = 8 and the left edge is camera x minus 8.
        RefreshBgLayerPosition(Camera.main.transform.position.x - sightWHArr[0] / 2,
            Camera.main.transform.position.y - sightWHArr[1] / 2);

	}

    private void RefreshBGLayerSize(ushort sightWidth, ushort sightHeight)
    {
        // Three spare blocks per axis cover the part of the view beyond the snapped corner. For
        // example, a 17 by 10 view with 4-unit blocks needs 7 by 5 = 35 blocks.
        int bgNumX = Mathf.FloorToInt(sightWidth / bgWidth) + 3;
        int bgNumY = Mathf.FloorToInt(sightHeight / bgHeight) + 3;

        //动态的改变bg方块数量
        if (bgBlockList.Count != bgNumX * bgNumY)
        {
            // The count is matched first, so every index the layout touches exists.
            SetBgBlockNum(bgNumX, bgNumY);
            AdjustBgBlockPosition(bgNumX, bgNumY);
        }
    }

    private void SetBgBlockNum(int xNum, int yNum)
    {
        int num = xNum * yNum;

        if (bgBlockList.Count > num)
        {
            // Removes from the end, so the remaining indices stay valid.
            for (int i = bgBlockList.Count, len = num; i > len; i--)
            {
                Destroy(bgBlockList[i - 1]);
                bgBlockList.RemoveAt(i - 1);
            }
        }
        else if (bgBlockList.Count < num)
        {
            for (int i = bgBlockList.Count, len = num; i < len; i++)
            {
                GameObject bgBlock = Instantiate(bgBlockPrefab) as GameObject;
                bgBlock.transform.parent = this.transform;
                bgBlockList.Add(bgBlock);
            }
        }
    }

    private void AdjustBgBlockPosition(int xNum, int yNum)
    {
        for (int i = 0; i < xNum; i++)
        {
            for (int j = 0; j < yNum; j++)
            {
                // Row-major order: block j * xNum + i sits at column i, row j, relative to this
                // layer.
                bgBlockList[j * xNum + i].transform.localPosition = new Vector3(i * bgWidth, j * bgHeight,0.0f);
            }
        }
    }

    private void RefreshBgLayerPosition(float x, float y)
    {
        // Snaps down to a multiple of the block size, so the blocks stay fixed in the world and
        // the layer jumps a whole tile at a time. For example, x = 2 with 4-unit blocks gives 0,
        // and x = -1 gives -4.
        float xPos = Mathf.FloorToInt(x / bgWidth) * bgWidth;
        float yPos = Mathf.FloorToInt(y / bgHeight) * bgHeight;

        this.transform.position = new Vector3(xPos, yPos, 0.0f);
    }
}
