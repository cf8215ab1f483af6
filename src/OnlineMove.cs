/*
 * Smooths a moving object between sparse server position frames. Each server frame sets a target
 * point and time, and Forecast extrapolates further targets along the last frame's heading and
 * step length. Move eases the object's X, Y and heading toward the targets, at a rate that reaches
 * 1 when the target time is within one frame. The class holds no position itself; it writes
 * through IBaseMoveObject.
 */
using UnityEngine;
using System;

public class OnlineMove
{

    public long ToDT { get; set; }
    public long ToT { get; set; }
    public float LastX { get; set; }
    public float LastY { get; set; }
    public float ToX { get; set; }
    public float ToY { get; set; }

    IBaseMoveObject basePositionObject;

    public float DisByLastOnlineFrame { get; set; }
    public float DByLastOnlineFrame { get; set; }

    public int ForecastWayPointNumber ;



    public OnlineMove(IBaseMoveObject basePositionObject)
    {
        this.basePositionObject = basePositionObject;
    }

    public void Move()
    {
        long now = Helps.GetUnifiedTime();
        Int32 intervalT = (int)(Time.deltaTime * 1000);

        // Keeps the target at least two frames ahead, with at most 6 forecast steps per server
        // frame.
        while(ToT - now < 2 * intervalT && ForecastWayPointNumber < 6)
        {
            Forecast();
            ForecastWayPointNumber++;
        }

   
        float moveRate = GetMoveRate(now, intervalT);
        FollowByMoveRate(moveRate);

        float rotateRate = GetRotateRate(now, intervalT);
        FollowByRotateRate(rotateRate);
    }


    public void SetNewOnlineFramePosition(float onlineFrameX,float onlineFrameY,long time)
    {

        // The heading updates only when both coordinates change, so movement along a single axis
        // keeps the previous heading.
        if(onlineFrameX != LastX && onlineFrameY != LastY)
        DByLastOnlineFrame = Helps.GetRadian(new Vector2(onlineFrameX - this.LastX, onlineFrameY - this.LastY));


        DisByLastOnlineFrame = Helps.Distance(this.LastX, this.LastY, onlineFrameX, onlineFrameY);


        this.LastX = onlineFrameX;
        this.LastY = onlineFrameY;

        ToX = onlineFrameX;
        ToY = onlineFrameY;
        ToT = time;


        // The rotation deadline is one interval after receipt, independent of the position target
        // time ToT.
        ToDT = Helps.GetUnifiedTime() + ConfigManager.intervalTime;



        ForecastWayPointNumber = 0;
    }

    public void Forecast()
    {

        ToX += DisByLastOnlineFrame * (float)Math.Cos(DByLastOnlineFrame);
        ToY += DisByLastOnlineFrame * (float)Math.Sin(DByLastOnlineFrame);
        ToT += ConfigManager.intervalTime;
    }

    public float GetMoveRate(long now,int intervalT)
    {
        long distance = ToT - now;
        // Past or near targets snap fully; e.g. a target 80 ms away in a 16 ms frame moves 0.2 of
        // the gap.
        if(distance <= intervalT)
        {
            return 1;
        }
          

        float moveRate = (float)intervalT / (float)distance;

        return moveRate;
    }

    public float GetRotateRate(long now, int intervalT)
    {
        long distance = ToDT - now;

        if(distance <= intervalT)
        {
            return 1;
        }


        float moveRate = (float)intervalT / (float)distance;

        return moveRate;
    }


    public void FollowByMoveRate(float moveRate)
    {
        basePositionObject.X += moveRate * (ToX - basePositionObject.X);
        basePositionObject.Y += moveRate * (ToY - basePositionObject.Y);
    }

    public void FollowByRotateRate(float rotateRate)
    {
        // Turns by the given fraction of the difference from GetDeltaRadian; zero difference
        // leaves D untouched.
        float deltaD = Helps.GetDeltaRadian(basePositionObject.D, DByLastOnlineFrame);
        if(deltaD != 0)
        {
            basePositionObject.D += deltaD * rotateRate;
        }


    }
}
