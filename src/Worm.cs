using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The runtime worm (WormController is its view). Node count, width, speed, magnet and vision
/// follow hp and the worm type's ratios, times the skill manager's value changes. body[0] is the
/// head; every other point trails the one before it at one node gap. A server-driven worm eases
/// toward the server's positions through OnlineMove; the others are moved by Move.
/// </summary>
public class Worm : BaseObject, IBaseSkillObject, IBaseTeamObject, IBaseMoveObject, WormCommonInterface
{
    /// <summary>
    /// Food in the farm is kept inside this rectangle (FarmFood clamps it there).
    /// </summary>
    static readonly Rect farmField = new Rect(667, 375, 1334, 750);

    readonly bool isServerDriven;
    readonly OnlineMove onlineMove;
    uint hp;
    byte wormtypeId;
    Wormtype wormtype;
    float r_speed = 1, r_magnet = 1, r_length = 1, r_collision = 1;
    ushort sentVision;
    float turnSpeed = Mathf.PI; // rad/s
    int lastMoveMs;
    bool hasHead;
    // The last waypoint pushed; forecasts extend it.
    float wayX, wayY;
    long wayT;

    public SkillManager SkillManager { get; private set; }
    public TeamManager TeamManager { get; private set; }

    public string name;
    public byte colorN;
    public int star_level = 1;
    public WormIdentity identity;
    public Skin skin;
    public float bornTime;
    public List<float[]> body = new List<float[]>();

    public bool isCharacte;
    public bool canControl;
    public bool rushing;
    public float targetD;
    public ushort kill;
    public ushort death;
    public long clientEndTime;

    // Fields rather than events: they are raised from outside (killer.OnKill()).
    public Action OnKill = delegate { };
    public Action OnRushBegin = delegate { };
    public Action OnRushEnd = delegate { };
    public Action<ObjectType> OnEat = delegate { };
    public Action<string> OnFloatInfo = delegate { };

    public Ornament ornament;
    public bool IsOrnament;

    // Farm AI: index into WormFarmController.myworm, food eaten since the last upload, escape
    // heading, frames left of escape, and frames spent turning at the full rate.
    public int FarmFeedNum;
    public int farmFoodNum;
    public float target;
    public bool isEatFull;
    public int dangerFarm;
    public int spinCount;

    /// <param name="isServerDriven">true for a worm of an online match, false for the shop, the
    /// farm, previews and the training ground</param>
    public Worm(bool isServerDriven)
    {
        this.isServerDriven = isServerDriven;
        SkillManager = new SkillManager(this);
        TeamManager = new TeamManager(this);
        onlineMove = new OnlineMove(this);
    }

    #region stats
    public override uint Hp
    {
        get { return hp; }
        set { hp = value; ReShape(); }
    }

    public int Nodes { get { return GetNewNodes(hp); } }
    public override float NodeWidth { get { return GetNewWidth(hp); } }
    public float rSpeed { get { return SkillManager.GetR(ValueName.rSpeed); } }
    public float rMagnet { get { return SkillManager.GetR(ValueName.rMagnet); } set { r_magnet = value; } }
    public float rLength { get { return SkillManager.GetR(ValueName.rLength); } }
    public float rCollision { get { return SkillManager.GetR(ValueName.rCollision); } }
    public float magnetWidth { get { return NodeWidth * rMagnet; } }

    /// <summary>
    /// Grows from SpeedBase toward SpeedMax, which is reached at hp 20000; RushSpeed times that
    /// while rushing.
    /// </summary>
    public float realSpeed
    {
        get
        {
            float speed = (ushort)(ConfigManager.SpeedBase + (ConfigManager.SpeedMax - ConfigManager.SpeedBase) * Size(hp) / Size(20000)) * rSpeed;
            return rushing ? speed * ConfigManager.RushSpeed : speed;
        }
    }

    /// <summary>
    /// The server's value for a server-driven worm; otherwise from initialVision to maxVision the
    /// same way as speed, times the rVision changes.
    /// </summary>
    public ushort vision
    {
        get
        {
            if (isServerDriven) { return sentVision; }
            float v = ConfigManager.initialVision + (ConfigManager.maxVision - ConfigManager.initialVision) * Size(hp) / Size(20000);
            return (ushort)(v * SkillManager.GetR(ValueName.rVision));
        }
    }

    static float Size(uint hp)
    {
        return (float)Math.Round(Math.Pow(hp + ConfigManager.WidthR1, ConfigManager.WidthR2), 2);
    }

    public ushort GetNewNodes(uint hp)
    {
        double nodes = Math.Round(Math.Pow(hp, ConfigManager.NodesR1)) + 5;
        if (nodes > ConfigManager.NodesR2)
        {
            nodes = Math.Round(Math.Pow(nodes / ConfigManager.NodesR2, ConfigManager.NodesR3) * ConfigManager.NodesR2);
        }
        ushort n = (ushort)(nodes * rLength);
        if (ConfigManager.NodeMax > 0 && n > ConfigManager.NodeMax) { n = ConfigManager.NodeMax; }
        return n < 10 ? (ushort)10 : n;
    }

    public float GetNewWidth(uint hp)
    {
        return rCollision * Size(hp);
    }

    private float GetNodeGap()
    {
        return NodeWidth * ConfigManager.NodegapR;
    }

    /// <summary>
    /// Head width plus one gap for each further node.
    /// </summary>
    public float GetBodyLength()
    {
        return GetNodeGap() * (Nodes - 1) + NodeWidth;
    }

    public float GetValueByName(ValueName name)
    {
        switch (name)
        {
            case ValueName.rSpeed: return r_speed;
            case ValueName.rMagnet: return r_magnet;
            case ValueName.rLength: return r_length;
            case ValueName.rCollision: return r_collision;
            default: return 1;
        }
    }

    public bool GetBoolValueByName(ValueName name)
    {
        return false;
    }

    public bool IsSilenceRush()
    {
        return SkillManager.GetRBool(ValueName.isSilenceRush);
    }

    public bool IsSilenceSkill()
    {
        return SkillManager.GetRBool(ValueName.isSilenceSkill);
    }
    #endregion

    #region type and look
    public void SetWormTypeId(byte wormtypeId)
    {
        this.wormtypeId = wormtypeId;
        Wormtype type;
        if (ConfigManager.wormtypes != null && ConfigManager.wormtypes.TryGetValue(wormtypeId, out type))
        {
            wormtype = type;
            r_speed = type.r_speed;
            r_magnet = type.r_magnet;
            r_length = type.r_length;
            r_collision = type.r_collision;
        }
        // Without a skin of its own the worm wears its type's first skin.
        if (skin == null && ConfigManager.skins != null && ConfigManager.skins.Count > 0)
        {
            Skin first = ConfigManager.skins.Values.FirstOrDefault(s => s.wormtype_id == wormtypeId) ?? ConfigManager.skins.Values.First();
            SetSkinId(first.id);
        }
        ReShape();
    }

    public byte GetWormTypeId()
    {
        return wormtypeId;
    }

    public byte GetItemtype1Id()
    {
        return (byte)wormtype.itemtype_1_id;
    }

    public byte GetItemtype2Id()
    {
        return (byte)wormtype.itemtype_2_id;
    }

    /// <summary>
    /// The worm gets its own shallow copy, so buffs may swap its content.
    /// </summary>
    public void SetSkinId(int skinId)
    {
        Skin s;
        if (ConfigManager.skins != null && ConfigManager.skins.TryGetValue(skinId, out s))
        {
            skin = s.Clone();
            colorN = (byte)s.colorN;
        }
    }
    #endregion

    #region body
    public void SetHeadPosition(float x, float y)
    {
        X = x;
        Y = y;
        hasHead = true;
    }

    public void SetHeadD(float d)
    {
        D = d;
    }

    public void NewItem(Item item)
    {
        SkillManager.NewItem(item);
    }

    /// <summary>
    /// Fits the body to Nodes: new points stack on the tail, extra ones are cut from it.
    /// </summary>
    public void ReShape()
    {
        int n = Nodes;
        if (body.Count == 0) { body.Add(new float[] { X, Y }); }
        while (body.Count < n)
        {
            float[] tail = body[body.Count - 1];
            body.Add(new float[] { tail[0], tail[1] });
        }
        if (body.Count > n) { body.RemoveRange(n, body.Count - n); }
    }

    /// <summary>
    /// Puts body[0] on the head and pulls every point that is further than one gap from the one
    /// before it back to that gap; closer points stay, so a stacked tail unfolds as the head moves.
    /// </summary>
    void FollowHead()
    {
        ReShape();
        body[0][0] = X;
        body[0][1] = Y;
        float gap = GetNodeGap();
        for (int i = 1; i < body.Count; i++)
        {
            float[] last = body[i - 1], p = body[i];
            float dx = p[0] - last[0], dy = p[1] - last[1];
            float dis = Mathf.Sqrt(dx * dx + dy * dy);
            if (dis > gap)
            {
                p[0] = last[0] + dx * gap / dis;
                p[1] = last[1] + dy * gap / dis;
            }
        }
    }

    /// <summary>
    /// Leading body points that do not lie on the point before them (at least the head).
    /// </summary>
    public int GetNoOverlapBodyLength()
    {
        int i = 1;
        while (i < body.Count && (body[i][0] != body[i - 1][0] || body[i][1] != body[i - 1][1])) { i++; }
        return Math.Min(i, body.Count);
    }

    void Turn(int ms)
    {
        float step = turnSpeed * ms / 1000f;
        D = Helps.GetAngleIn2PI(D + Mathf.Clamp(Helps.GetDeltaRadian(D, targetD), -step, step));
    }

    /// <summary>
    /// Turns toward targetD and goes ms milliseconds forward at realSpeed.
    /// </summary>
    public void Move(int ms)
    {
        lastMoveMs = ms;
        Turn(ms);
        float dis = realSpeed * ms / 1000f;
        X += dis * Mathf.Cos(D);
        Y += dis * Mathf.Sin(D);
        FollowHead();
    }
    #endregion

    #region net sync (OnlineMove does the easing)
    public float LastX { get { return onlineMove.LastX; } set { onlineMove.LastX = value; } }
    public float LastY { get { return onlineMove.LastY; } set { onlineMove.LastY = value; } }
    public float DByLastOnlineFrame { get { return onlineMove.DByLastOnlineFrame; } set { onlineMove.DByLastOnlineFrame = value; } }
    public float DisByLastOnlineFrame { get { return onlineMove.DisByLastOnlineFrame; } set { onlineMove.DisByLastOnlineFrame = value; } }
    public long ToDT { get { return onlineMove.ToDT; } set { onlineMove.ToDT = value; } }
    public int ForecastWayPointNumber { get { return onlineMove.ForecastWayPointNumber; } set { onlineMove.ForecastWayPointNumber = value; } }

    /// <summary>
    /// A new position to reach at time (ms); the first one of a worm also places its head there.
    /// </summary>
    public void PushWayPoint(float x, float y, long time)
    {
        if (!hasHead) { SetHeadPosition(x, y); }
        wayX = x;
        wayY = y;
        wayT = time;
        RemoveForecastWayPoint();
    }

    public void RemoveForecastWayPoint()
    {
        ForecastWayPointNumber = 0;
        RefreshPosition();
    }

    public long GetLastWayPointTime()
    {
        return onlineMove.ToT;
    }

    /// <summary>
    /// Adds one interval of the last frame's move to the target.
    /// </summary>
    public void Forecast()
    {
        onlineMove.Forecast();
        ForecastWayPointNumber++;
    }

    /// <summary>
    /// Lays the target out again from the last waypoint along the server's heading.
    /// </summary>
    public void RefreshPosition()
    {
        AimForecast(DByLastOnlineFrame);
    }

    /// <summary>
    /// For the steered worm: turns toward targetD, and lays the forecasts along that heading so
    /// the stick acts before the server answers.
    /// </summary>
    public void RefreshForecastOnlineFrame()
    {
        Turn((int)(Time.deltaTime * 1000));
        AimForecast(D);
    }

    void AimForecast(float d)
    {
        int n = ForecastWayPointNumber;
        onlineMove.ToX = wayX + n * DisByLastOnlineFrame * Mathf.Cos(d);
        onlineMove.ToY = wayY + n * DisByLastOnlineFrame * Mathf.Sin(d);
        onlineMove.ToT = wayT + n * ConfigManager.intervalTime;
    }

    public float GetMoveRate(long now, int intervalT)
    {
        return onlineMove.GetMoveRate(now, intervalT);
    }

    public void FollowByMoveRate(float moveRate)
    {
        onlineMove.FollowByMoveRate(moveRate);
        FollowHead();
    }

    public void FollowByRotateRate(float rotateRate)
    {
        onlineMove.FollowByRotateRate(rotateRate);
    }

    /// <summary>
    /// Zero (or null) fields were not sent and keep the current value.
    /// </summary>
    public void Fill(RecvWorm data)
    {
        if (data.id != 0)
        {
            Id = data.id;
        }
        if (data.name != null)
        {
            name = data.name;
        }
        if (data.wormtypeId != 0)
        {
            SetWormTypeId(data.wormtypeId);
        }
        if (data.skinId != 0)
        {
            SetSkinId(data.skinId);
        }
        if (data.colorN != 0)
        {
            colorN = data.colorN;
        }
        if (data.star_level != 0)
        {
            star_level = (int)data.star_level;
        }
        if (data.teamId != 0)
        {
            TeamManager.teamId = data.teamId;
        }
        if (data.identity != null)
        {
            identity = data.identity.Value;
        }
        if (data.kill != 0)
        {
            kill = data.kill;
        }
        if (data.death != 0)
        {
            death = data.death;
        }
        if (data.vision != 0)
        {
            sentVision = data.vision;
        }
        if (data.turnspeed != null && data.turnspeed.Value > 0)
        {
            turnSpeed = data.turnspeed.Value;
        }
        if (data.targetD != null && !canControl)
        {
            targetD = data.targetD.Value;
        }
        if (data.rushing != null)
        {
            rushing = data.rushing.Value;
        }
        if (data.alive != null)
        {
            Alive = data.alive.Value;
        }
        if (data.body != null && data.body.Count > 0)
        {
            body = data.body.Select(p => new float[] { p[0], p[1] }).ToList();
            SetHeadPosition(body[0][0], body[0][1]);
            wayX = X;
            wayY = Y;
            RefreshPosition();
        }
        if (data.hp != 0)
        {
            Hp = data.hp;
        }
    }
    #endregion

    #region events
    public void Eate(ObjectType type)
    {
        OnEat(type);
    }

    public void FloatInfo(string content)
    {
        OnFloatInfo(content);
    }
    #endregion

    #region farm AI
    /// <summary>
    /// Outside the farm's field it heads for the middle and sets dangerFarm to 30 frames. After a
    /// spin (spinCount over 200) it keeps its heading for 30 frames to leave the circle. The heading
    /// is used while dangerFarm is above 0.
    /// </summary>
    public float wormAIFarm()
    {
        if (!farmField.Contains(new Vector2(X, Y)))
        {
            dangerFarm = 30;
            return Helps.GetRadian(farmField.center - new Vector2(X, Y));
        }
        if (spinCount > 200)
        {
            spinCount = 0;
            dangerFarm = 30;
            return D;
        }
        if (dangerFarm > 0) { dangerFarm--; }
        return target;
    }

    /// <summary>
    /// Heads for the nearest star and eats it once it is within the magnet's reach; rushes while
    /// chasing. A full worm, or one with no food in sight, keeps its heading.
    /// </summary>
    public float FindFoodFarm()
    {
        Star nearest = null;
        float best = float.MaxValue;
        if (!isEatFull)
        {
            foreach (Star star in ObjectManager<Star>.dict.Values)
            {
                float dis = Helps.Distance(X, Y, star.X, star.Y);
                if (star.Alive && dis < best)
                {
                    best = dis;
                    nearest = star;
                }
            }
        }
        if (nearest == null)
        {
            rushing = false;
            return D;
        }
        if (best <= magnetWidth + nearest.NodeWidth)
        {
            // Eaten after the loop: the handler takes the star out of the dictionary.
            nearest.FarmEaten(this);
            return D;
        }
        rushing = true;
        return Helps.GetRadian(new Vector2(nearest.X - X, nearest.Y - Y));
    }

    /// <summary>
    /// Sets the heading that Move turns toward, and counts the frames in a row that need a turn
    /// larger than one frame's step.
    /// </summary>
    public void CalculateRotation(float d)
    {
        targetD = d;
        float step = turnSpeed * lastMoveMs / 1000f;
        spinCount = Mathf.Abs(Helps.GetDeltaRadian(D, d)) > step ? spinCount + 1 : 0;
    }
    #endregion
}
