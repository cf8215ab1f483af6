/*
 * An item effect whose timing and effect ratios come from the ConfigManager.itemtypes entry that
 * matches its id. BeginTime keeps endTime equal to start plus duration, and IsCDTimeOut compares
 * the unified clock against start plus cooldown. Subclasses override Effect, Expire and the buff
 * hooks.
 */
using UnityEngine;
using System.Collections.Generic;

public class Item
{
    public int id;
    protected long beginTime;
    protected long endTime;
    protected int tweenTime;
    protected int durationTime;
    protected int cdTime;
    protected int status;

    // Effect parameters of the item type: ratios default to 1 (no change), the rest to 0.
    public float r_width = 1;
    public float r_length = 1;
    public float r_collision = 1;
    public float r_speed = 1;
    public float damage;
    public float damage_rate;
    public Dictionary<string, double> param = new Dictionary<string, double>();

    public Item(int id)
    {
        this.id = id;
        InitParam();
    }

    public Item()
    {
        BeginTime = Helps.GetUnifiedTime();
    }

    /// <summary>
    /// Setting this recomputes endTime from the current durationTime, so a later change to
    /// DurationTime does not move endTime until BeginTime is set again.
    /// </summary>
    public long BeginTime
    {
        get { return beginTime; }
        set
        {
            beginTime = value;
            endTime = beginTime + durationTime;
        }
    }

    public int CDTime
    {
        get
        {
            return cdTime;
        }
        set
        {
            cdTime = value;
        }
    }

    public int DurationTime
    {
        get
        {
            return durationTime;
        }
        set
        {
            durationTime = value;
        }
    }

    public int Status
    {
        get
        {
            return status;
        }
        set
        {
            status = value;
        }
    }


    /// <summary>
    /// Takes the first itemtype with this id; if none matches, every default stays. When the config
    /// has a param map, the item uses that same dictionary rather than a copy.
    /// </summary>
    public void InitParam()
    {
        for (int i = 0, ii = ConfigManager.itemtypes.Length; i < ii; i++)
        {
            Itemtype itemtype = ConfigManager.itemtypes[i];
            if (itemtype.id == id)
            {
                tweenTime = itemtype.tweenTime;
                durationTime = itemtype.duration;
                cdTime = itemtype.cd;
                if (itemtype.param != null)
                {
                    param = itemtype.param;
                }
                r_width = GetParam("r_width", 1);
                r_length = GetParam("r_length", 1);
                r_collision = GetParam("r_collision", 1);
                r_speed = GetParam("r_speed", 1);
                damage = GetParam("damage", 0);
                damage_rate = GetParam("damage_rate", 0);
                break;
            }
        }

    }


    /// <summary>
    /// Config doubles are narrowed to float; a missing key yields the default, so an item with no
    /// r_speed gets 1.
    /// </summary>
    float GetParam(string key, float defaultValue)
    {
        double value;
        return param.TryGetValue(key, out value) ? (float)value : defaultValue;
    }

    public virtual void Effect(IBaseSkillObject unit)
    {
    }

    public virtual void Expire()
    {
    }

    /// <summary>
    /// The item's first and second buffs; by default they take effect unchanged.
    /// </summary>
    public virtual void Buff0Effect(Buff buff)
    {
        buff.Effect();
    }

    public virtual void Buff1Effect(Buff buff)
    {
        buff.Effect();
    }

    public int GetTweenTime()
    {
        return tweenTime;
    }

    /// <summary>
    /// True only strictly after beginTime plus cdTime: with a start of 1000 and a cd of 500, time
    /// 1500 still counts as cooling down and 1501 does not.
    /// </summary>
    public bool IsCDTimeOut()
    {
        long endTime = Helps.GetUnifiedTime();
        return endTime > beginTime + cdTime;
    }


}
