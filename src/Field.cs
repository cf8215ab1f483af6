/*
 * A map field that either sticks to a unit or moves through its network movement helper. Fill
 * copies server data, and setFollowTarget attaches the field to a unit's own position or to one of
 * its body nodes. Update runs each frame: while following it re-reads that position, otherwise it
 * steps OnlineMove.
 */
using UnityEngine;


public class Field : BaseObject, IBaseMoveObject, IBaseTeamObject
{
    public OnlineMove OnlineMove { get; set; }
    public TeamManager TeamManager { get; set; }

    public byte ItemtypeId;
    public uint FromUnitId;
    public long BeginTime;

    public Item Item;
    public Buff buff;
    public IBaseSkillObject followTarget;
    public int followTargetBodyIndex = 0;
    public bool isFollowTarget = false;

    public Field()
    {
        OnlineMove = new OnlineMove(this);
        TeamManager = new TeamManager(this);
    }
    /// <summary>
    /// Index 0 copies the unit's own X and Y. Any other index reads that entry of the unit's body,
    /// so the unit must then be a Worm and the index must lie within its body.
    /// </summary>
    public void setFollowTarget(IBaseSkillObject unit, int followTargetBodyIndex = 0)
    {
        this.followTarget = unit;
        this.followTargetBodyIndex = followTargetBodyIndex;
        if (followTargetBodyIndex == 0)
        {
            X = followTarget.X;
            Y = followTarget.Y;
        }
        else
        {
            X = (followTarget as Worm).body[followTargetBodyIndex][0];
            Y = (followTarget as Worm).body[followTargetBodyIndex][1];

        }

        isFollowTarget = true;
    }

    /// <summary>
    /// Zero counts as absent: each value is copied only when it is nonzero, so a partial update
    /// keeps earlier values, and a real zero cannot be set this way.
    /// </summary>
    public void Fill(RecvField field)
    {
        if (field.x != 0)
        {
            X = field.x;
        }

        if (field.y != 0)
        {
            Y = field.y;
        }

        if (field.width != 0)
        {
            NodeWidth = field.width;
        }

        if (field.teamId != 0)
            TeamManager.teamId = field.teamId;

        if (field.fromUnitId != 0)
            FromUnitId = field.fromUnitId;

        if (field.beginTime != 0)
            BeginTime = field.beginTime;


        if (field.itemtypeId != 0)
            ItemtypeId = field.itemtypeId;
    }

    public void Update()
    {
        // While following, the target position is copied every frame and OnlineMove.Move is
        // skipped.
        if(isFollowTarget)
        {
            if (followTargetBodyIndex == 0)
            {
                X = followTarget.X;
                Y = followTarget.Y;
            }
            else
            {
                X = (followTarget as Worm).body[followTargetBodyIndex][0];
                Y = (followTarget as Worm).body[followTargetBodyIndex][1];

            }
        }
        else
        {
            OnlineMove.Move();
        }
    }
}
