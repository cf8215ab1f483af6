/*
 * Keeps a chain of 2D points that trails behind a worm, sized from the worm's length and the
 * number of item types in itemtypeIds. Each Move call reads the worm and recomputes num, the
 * points per item, and needNode, the total. UpdateBody then resizes the chain through ReShape when
 * the count differs. It pins the first point to the worm and drags each later point to sit exactly
 * nodeGap from the one before it. body and dir are trimmed and grown together, and Nodes exposes
 * body.Count to the controller that mirrors these points with scene objects.
 */
using UnityEngine;
using System.Collections.Generic;
public class Ornament
{
    /// <summary>
    /// 珍品在场景中的游戏物体
    /// </summary>
    public GameObject GameObject;
    /// <summary>
    /// 眼睛与眼睛之间的间隔
    /// </summary>
    float nodeGap;
    /// <summary>
    /// 关联一条蛇
    /// </summary>
    public Worm worm;

    /// <summary>
    /// 每个珍品之间用多少个点连接
    /// </summary>
    public int num;
    /// <summary>
    /// 珍品需要多少个点
    /// </summary>
    int needNode;
    public int Nodes { get { return body.Count; } }
    /// <summary>
    /// 装备的类型
    /// </summary>
    public List<byte> itemtypeIds = new List<byte>();
    /// <summary>
    /// 装备的身体
    /// </summary>
    public List<float[]> body = new List<float[]>();
    /// <summary>
    /// 装备的转向
    /// </summary>
    List<Vector2> dir = new List<Vector2>();//装备的转向

    /// <summary>
    /// 贝塞尔曲线系数
    /// </summary>
    float bezierFactor = -0.3f;
    /// <summary>
    /// 设置节点数
    /// </summary>
    void SetNode()
    {
        // With num at 20 and three item types, needNode is 60.
        needNode = num * itemtypeIds.Count;

    }
    /// <summary>
    /// 移动
    /// </summary>
    public void Move()
    {
        Point point;

        point = new Point();
        // Worm point 2 is the anchor, so the worm needs at least three points; the controller
        // moves its transform to the same point.
        point.x = worm.body[2][0];
        point.y = worm.body[2][1];

        // Spacing grows by one point for every 20 worm nodes through integer division: a 45-node
        // worm gives 20 + 2 = 22.
        num = 20 + worm.Nodes/20;//解剑数目
        SetNode();//计算节点总数
        UpdateBody(point.x, point.y, worm.D);
    }
    /// <summary>
    /// 根据头部坐标，转向，灵器数量更新身体
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="d"></param>
    void UpdateBody(float x, float y, float d)
    {
        // Resizing comes first so the loop below covers the new length; nodeGap is only refreshed
        // inside ReShape, so a width change alone takes effect on the next count change.
        if (Nodes != needNode)
        {
            ReShape();
        }
        {
            body[0][0] = x;
            body[0][1] = y;
            // Follow-the-leader step: each point slides along the line from its predecessor toward
            // its old spot until it is exactly nodeGap away. Example: predecessor (0,0), old point
            // (3,4), nodeGap 2 gives mod_v = 0.4 and a new point at (1.2,1.6).
            for (int i = 0; i < body.Count - 1; i++)
            {
                float vx = body[i + 1][0] - body[i][0];
                float vy = body[i + 1][1] - body[i][1];
                float mod_v = nodeGap / Mathf.Sqrt(Mathf.Pow(vx, 2) + Mathf.Pow(vy, 2));
                body[i + 1][0] = body[i][0] + mod_v * vx;
                body[i + 1][1] = body[i][1] + mod_v * vy;
            }

        }
    }

    /// <summary>
    /// 圆心方程
    /// </summary>
    /// <param name="point1"></param>
    /// <param name="point2"></param>
    /// <param name="point3"></param>
    void Function(Vector2 point1, Vector2 point2, Vector2 point3)
    {
        float a, b, c;
        float temp_bc_part = Mathf.Pow(point1.x, 2) - Mathf.Pow(point2.x, 2);
        float temp_cd_part = Mathf.Pow(point1.x, 2) - Mathf.Pow(point3.x, 2);

        b = (temp_bc_part * (point1.y - point3.y) - temp_cd_part * (point1.y - point2.y)) / (temp_bc_part * (point1.x - point3.x) - temp_cd_part * (point1.x - point2.x));
        a = (point1.y - point2.y - b * (point1.x - point2.x)) / (temp_bc_part);
        c = point1.y - a * Mathf.Pow(point1.x, 2) - b * point1.x;
    }

    /// <summary>
    /// 点对称
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    Vector2 Function(Vector2 a, Vector2 b)
    {
        b = b.normalized;
        float AdotB = a.x * b.x + a.y * b.y;
        Vector2 p = new Vector2(AdotB * b.x, AdotB * b.y);
        Vector2 c = 2 * p - a;
        return c;
    }
    /// <summary>
    /// 计算身体的节点值
    /// </summary>
    void ReShape()
    {
        // The gap between points scales with the worm's node width and the configured ratio,
        // divided by 5.
        nodeGap = worm.NodeWidth * ConfigManager.NodegapR / 5;
        ushort afterLength = (ushort)needNode;
        int i;
        int j;
        int beforeLength = Nodes;
        if (beforeLength == afterLength)
        {
            return;
        }
        else if (beforeLength > afterLength)
        {
            // Trimming from the tail keeps the points nearest the worm in place; dir loses its
            // last entry in step so it stays as long as body.
            i = 0;
            j = beforeLength - afterLength;
            for (; i < j; i++)
            {
                body.RemoveAt(body.Count - 1);
                dir.RemoveAt(body.Count - 1);
            }
        }
        else if (beforeLength < afterLength)
        {
            i = 0;
            j = afterLength - beforeLength;
            for (; i < j; i++)
            {
                // beforeLength is the count before growing, so one case holds for every added
                // point. With two or more points the chain is extended by nodeGap along its last
                // segment, e.g. (0,0),(0,1) with gap 1 adds (0,2). With one point, copies of it
                // are stacked. With none, all start at the origin, and UpdateBody then pulls them
                // into place.
                if (beforeLength != 0)
                {
                    if (beforeLength > 1)
                    {
                        float vx = body[body.Count - 1][0] - body[body.Count - 2][0];
                        float vy = body[body.Count - 1][1] - body[body.Count - 2][1];
                        float mod_v = nodeGap / Mathf.Sqrt(Mathf.Pow(vx, 2) + Mathf.Pow(vy, 2));
                        float x = body[body.Count - 1][0] + mod_v * vx;
                        float y = body[body.Count - 1][1] + mod_v * vy;
                        body.Add(new float[2] { x, y });

                    }
                    else
                    {
                        body.Add(new float[2] { body[beforeLength - 1][0], body[beforeLength - 1][1] });
                    }
                }
                else
                {
                    body.Add(new float[2] { 0, 0 });
                }
                dir.Add(new Vector2(0, 0));
            }
        }
    }

}
