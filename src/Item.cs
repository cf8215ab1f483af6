using UnityEngine;

/// <summary>
/// A timed effect whose durations and cooldown come from the config's item types.
/// </summary>
public class Item
{
    public int id;
    protected long beginTime;
    protected long endTime;
    protected int tweenTime;
    protected int durationTime;
    protected int cdTime;
    protected int status;

    public Item(int id)
    {
        this.id = id;
        InitParam();
    }

    /// <summary>
    /// This constructor leaves the duration at 0, so endTime is set equal to beginTime.
    /// </summary>
    public Item()
    {
        BeginTime = Helps.GetUnifiedTime();
    }

    /// <summary>
    /// endTime is only recomputed here, so the duration must be set before BeginTime.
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
    /// Needs ConfigManager.itemtypes to be loaded. An unknown id leaves all times at 0.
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
                break;
            }
        }

    }


    public int GetTweenTime()
    {
        return tweenTime;
    }

    /// <summary>
    /// The cooldown is measured from the begin time, not from the end time.
    /// </summary>
    public bool IsCDTimeOut()
    {
        long endTime = Helps.GetUnifiedTime();
        return endTime > beginTime + cdTime;
    }


}
