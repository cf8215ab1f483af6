/*
 * Mirrors an Ornament's point chain with pooled sprite objects each frame and styles the chain by
 * item type. Update checks that the worm is alive, and otherwise asks the scene's OrnamentManager
 * to release it. It then pulses the glow alpha and advances the Ornament. Next it runs ReNodes,
 * ReSkin, MoveNode, RotateNode and ReNodeWidth in that order, since the later steps index Nodes at
 * the length ReNodes has just set. The marker for item li sits at index num * (li + 1) - 1, the
 * last point of that item's segment.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrnamentController : MonoBehaviour
{
    /// <summary>
    /// 正常样式
    /// </summary>
    [SerializeField]Sprite shengzi;
    /// <summary>
    /// 长度
    /// </summary>
    [SerializeField]Sprite changdu;
    [SerializeField]Sprite changdubg;
    /// <summary>
    /// 吸食
    /// </summary>
    [SerializeField]Sprite cili;
    [SerializeField]Sprite cilibg;
    /// <summary>
    /// 加速
    /// </summary>
    [SerializeField]Sprite sudu;
    [SerializeField]Sprite sudubg;

    [HideInInspector]
    public OrnamentManager OrnamentManager { get; set; }
    [HideInInspector]
    public List<GameObject> Nodes { get; set; }
    /// <summary>
    /// 关联的珍品信息
    /// </summary>
    public Ornament ornament;

    /// <summary>
    /// Glow renderers of the current markers, rebuilt by ReSkin and faded in Update.
    /// </summary>
    private List<SpriteRenderer> light = new List<SpriteRenderer>();
    private bool isDisplay;

    private SkillInfo skillInfoPanel;

    /// <summary>
    /// One shared phase that advances once per glow renderer per frame, so with three markers it
    /// moves 0.39 per frame and adjacent markers are 0.13 out of step.
    /// </summary>
    private float originAngle;//初始角度
    private float originAngleIncrement = 0.13f;//初始角度递增值

    void Awake()
    {
        Nodes = new List<GameObject>();
    }
    /// <summary>
    /// Item count last announced on the skill panel, so a new item is announced once rather than on
    /// every length change.
    /// </summary>
    private int shownItemCount;
    void Start()
    {
        // The panel is optional: when it is not found, skillInfoPanel stays null and StartDisplay
        // returns at once.
        GameObject canvasGO = GameObject.Find("Canvas/GameHub/Common/SkillInfo");
        if (canvasGO)
        {
            skillInfoPanel = canvasGO.GetComponent<SkillInfo>();
        }
    }
    /// <summary>
    /// 开始展示
    /// </summary>
    private void StartDisplay()
    {
        if (skillInfoPanel == null)
        {
            return;
        }
        skillInfoPanel.gameObject.SetActive(true);
        // The panel hides itself 3000 units of the unified clock later; isDisplay lets Update hide
        // it sooner when the worm is gone.
        skillInfoPanel.SetHideTime(Helps.GetUnifiedTime() + 3000);
        isDisplay = true;
        // Only the newest item type, the last in itemtypeIds, is described; other ids leave the
        // panel text unchanged.
        switch (ornament.itemtypeIds[ornament.itemtypeIds.Count - 1])
        {
            case 208:
                skillInfoPanel.SetTitle("加速能量");
                skillInfoPanel.SetContent("移动速度获得大幅提升");
                break;
            case 205:
                skillInfoPanel.SetTitle("倍化能量");
                skillInfoPanel.SetContent("身体HP获得大幅提升");
                break;
            case 207:
                skillInfoPanel.SetTitle("吸食能量");
                skillInfoPanel.SetContent("吸食范围获得大幅提升");
                break;
            default:
                break;

        }
    }

    void Update()
    {
        if (ornament == null || !ornament.worm.Alive || ornament.worm.GameObject == null)
        {
            // The manager is found by name; it returns every node to the pool and destroys this
            // object.
            GameObject.Find("OrnamentManager").GetComponent<OrnamentManager>().FarGameObject(ornament);
            if (ornament.worm.isCharacte&&isDisplay)
            {
                skillInfoPanel.gameObject.SetActive(false);
            }
            return;
        }
        for(int i = 0; i < light.Count; i++)
        {
            originAngle += originAngleIncrement;
            // Cosine is mapped from [-1,1] to [0,1], so alpha swings between transparent and
            // opaque.
            float progress = (Mathf.Cos(originAngle) + 1) / 2;
            light[i].color = new Color(1, 1, 1, progress);
        }
        ornament.Move();
        // Same anchor that Ornament.Move uses for body[0], which is why node 0 can stay at local
        // (0,0).
        transform.position = new Vector3(ornament.worm.body[2][0], ornament.worm.body[2][1]);

        int beforeLength = Nodes.Count;
        int afterLength = ornament.Nodes;
        ReNodes(afterLength);

        ReSkin(beforeLength, afterLength);//发生变化时才换，否则不换,换肤让出现时间无规律
        MoveNode(afterLength);
        RotateNode(afterLength);
        ReNodeWidth();

    }
    /// <summary>
    /// 节点数量变了
    /// </summary>
    /// <param name="afterLength"></param>
    void ReNodes(int afterLength)
    {
        if (afterLength > Nodes.Count)
        {
            // New nodes come from the pool and are parented here. A sortingOrder equal to the
            // index draws later nodes over earlier ones. Only node 0 gets a fixed local position,
            // because MoveNode places nodes from index 1.
            for (int i = Nodes.Count, j = afterLength; i < j; i++)
            {
                GameObject node = OrnamentManager.GetNewGameObject();
                node.transform.parent = transform;
                Nodes.Add(node);
                if (i == 0)
                {
                    node.transform.localPosition = new Vector3(0, 0);
                }
                node.GetComponent<SpriteRenderer>().sortingOrder = i;
            }
        }
        else if (afterLength < Nodes.Count)
        {
            // Removal runs from the tail, matching the points Ornament trimmed from its tail.
            for (int i = Nodes.Count, j = afterLength; i > j; i--)
            {
                OrnamentManager.BackNode(Nodes[i - 1]);
                Nodes.RemoveAt(i - 1);
            }
        }
    }
    /// <summary>
    /// 更换前后装备长度不同
    /// </summary>
    /// <param name="beforeLength"></param>
    /// <param name="afterlength"></param>
    void ReSkin(int beforeLength, int afterLength)
    {
        // Restyling runs only on a size change: every node is reset to the plain sprite with its
        // glow hidden, then each item's marker gets its type sprite and glow. num and the item
        // count both feed needNode, so a change to either shows as a length change. Example: num
        // 22 and items [205, 208] put markers at 21 and 43.
        if (beforeLength != afterLength)
        {
            if (ornament.worm.isCharacte && shownItemCount != ornament.itemtypeIds.Count)
            {
                StartDisplay();
                shownItemCount = ornament.itemtypeIds.Count;
            }
            for (int i = 0; i < afterLength; i++)
            {
                Nodes[i].GetComponent<SpriteRenderer>().sprite = shengzi;
                Nodes[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            light.Clear();
            for (int li = 0; li < ornament.itemtypeIds.Count; li++)
            {
                switch (ornament.itemtypeIds[li])
                {
                    case 205:
                        Nodes[ornament.num * (li + 1) - 1].GetComponent<SpriteRenderer>().sprite = changdu;
                        Nodes[ornament.num * (li + 1) - 1].transform.GetChild(0).gameObject.SetActive(true);
                        light.Add(Nodes[ornament.num * (li + 1) - 1].transform.GetChild(0).GetComponent<SpriteRenderer>());
                        Nodes[ornament.num * (li + 1) - 1].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = changdubg;
                        break;
                    case 207:
                        Nodes[ornament.num * (li + 1) - 1].GetComponent<SpriteRenderer>().sprite = cili;
                        Nodes[ornament.num * (li + 1) - 1].transform.GetChild(0).gameObject.SetActive(true);
                        light.Add(Nodes[ornament.num * (li + 1) - 1].transform.GetChild(0).GetComponent<SpriteRenderer>());
                        Nodes[ornament.num * (li + 1) - 1].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = cilibg;
                        break;
                    case 208:
                        Nodes[ornament.num * (li + 1) - 1].GetComponent<SpriteRenderer>().sprite = sudu;
                        Nodes[ornament.num * (li + 1) - 1].transform.GetChild(0).gameObject.SetActive(true);
                        light.Add(Nodes[ornament.num * (li + 1) - 1].transform.GetChild(0).GetComponent<SpriteRenderer>());
                        Nodes[ornament.num * (li + 1) - 1].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sudubg;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 移动装备节点
    /// </summary>
    void MoveNode(int afterLength)
    {
        // Starts at 1 because node 0 is pinned to this transform, which already sits on the
        // anchor.
        for (int i = 1, j = afterLength; i < j; i++)
        {
            float[] p = ornament.body[i];
            Nodes[i].transform.position = new Vector3(p[0], p[1]);
        }
    }


    /// <summary>
    /// 匹配珍品数量-1和装备坐标--->角度
    /// </summary>
    void RotateNode(int afterLength)
    {
        Vector3 t = new Vector3(Vector3.forward.x, Vector3.forward.y, Vector3.forward.z);//绕Z轴旋转
        float vx, vy;
        float[] target;//参照中心
        float[] current = ornament.body[0];//当前装备坐标
        for (int itemi = 0; itemi < ornament.itemtypeIds.Count; itemi++)
        {
            // Each marker faces the point just before it, back up the chain. With num 22, item 1
            // is turned along the vector from point 43 to point 42, and Atan2 gives that angle in
            // degrees about Z.
            target = ornament.body[ornament.num * (itemi + 1) - 2];
            current = ornament.body[ornament.num * (itemi + 1) - 1];
            vx = target[0] - current[0];
            vy = target[1] - current[1];
            // Coincident points give no direction, so the marker copies node 0's rotation instead.
            if (vx == 0 && vy == 0)
            {
                Nodes[ornament.num * (itemi + 1) - 1].transform.rotation = Nodes[0].transform.rotation;
            }
            else
            {
                Nodes[ornament.num * (itemi + 1) - 1].transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(vy, vx) * Mathf.Rad2Deg, t);
            }
        }
    }

    /// <summary>
    /// 匹配装备粗细
    /// </summary>
    void ReNodeWidth()
    {
        // Scale is node width times 2/333, rounded to two places: a width of 50 gives 0.3. Only
        // the tail node is compared. Nodes returned through BackNode have zero scale, so reusing
        // one at the tail forces a rescale of all nodes.
        float practice = (float)System.Math.Round(ornament.worm.NodeWidth * 2 / 333f, 2);
        if (Nodes[Nodes.Count - 1].transform.localScale.x != practice)
        {
            for (int i = 0, j = Nodes.Count; i < j; i++)
            {
                Nodes[i].transform.localScale = new Vector3(practice, practice);
            }
        }
    }
}
