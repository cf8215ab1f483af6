/*
 * A team-owned flyer that moves only through OnlineMove. Fill applies the nonzero server fields
 * and seeds OnlineMove's last position and heading from them, and Update advances the flyer each
 * call.
 */
using UnityEngine;

public class Flyer : BaseObject, IBaseMoveObject, IBaseTeamObject
{
    public OnlineMove OnlineMove { get; set; }
    public TeamManager TeamManager { get; set; }
    public byte ItemtypeId;


    public Flyer()
    {
        OnlineMove = new OnlineMove(this);
        TeamManager = new TeamManager(this);
    }


    /// <summary>
    /// Zero means the value was not sent, so a partial update leaves earlier values in place,
    /// including the team.
    /// </summary>
    public void Fill(RecvFlyer recvFlyer)
    {
        if (recvFlyer.id != 0)
        {
            Id = recvFlyer.id;
        }

        if (recvFlyer.x != 0)
        {
            OnlineMove.LastX = X = recvFlyer.x;
        }

        if (recvFlyer.y != 0)
        {
            OnlineMove.LastY = Y = recvFlyer.y;
        }

        if (recvFlyer.d != 0)
        {
            OnlineMove.DByLastOnlineFrame = D = recvFlyer.d;
        }

        if (recvFlyer.width != 0)
            NodeWidth = recvFlyer.width;

        if (recvFlyer.itemtypeId != 0)
            ItemtypeId = recvFlyer.itemtypeId;



        if (recvFlyer.teamId != 0)
            TeamManager.teamId = recvFlyer.teamId;
    }


    public void Update()
    {
        OnlineMove.Move();
    }
}
