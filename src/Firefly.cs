/*
 * A firefly that either moves from server updates through OnlineMove or steers itself.
 * NeedTurnAngle picks a heading away from nearby worms and world edges, or toward a random point
 * once no danger has been seen for several calls. Rotation turns D toward that heading at a capped
 * rate, and Move advances the firefly along D. The danger counter and safePoint carry state
 * between calls. Eaten marks the firefly dead and raises OnEaten with the unit that ate it.
 */
using UnityEngine;
using System;

public class Firefly : BaseObject, IBaseMoveObject
{
    public OnlineMove OnlineMove { get; set; }
    public byte ItemtypeId;
    public bool Rushing { get; set; }

    /// <summary>
    /// Current wander target; Vector3.zero means no target has been picked yet.
    /// </summary>
    Vector3 safePoint;
    /// <summary>
    /// Set to 7 on each call that sees danger and lowered on quiet calls; at 0 or below, wandering
    /// resumes.
    /// </summary>
    int danger;
    public float targetD;
    public float lastTime;
    /// <summary>
    /// In units per second, doubled while Rushing. Angles are in radians, and turnSpeed is a
    /// quarter turn per second.
    /// </summary>
    float speed = 75f;
    float turnSpeed = Mathf.PI / 2;

    public event Action<BaseObject> OnEaten;
    public Firefly()
    {
        OnlineMove = new OnlineMove(this);
    }

    /// <summary>
    /// Uses the same zero-means-absent rule as the other Fill methods. Position and heading also
    /// seed OnlineMove's last-frame values, and rushing is nullable so that false can still be
    /// sent.
    /// </summary>
    public void Fill(RecvFirefly recvFirefly)
    {
        if (recvFirefly.id != 0)
        {
            Id = recvFirefly.id;
        }

        if (recvFirefly.x != 0)
        {
            OnlineMove.LastX = X = recvFirefly.x;
        }

        if (recvFirefly.y != 0)
        {
            OnlineMove.LastY = Y = recvFirefly.y;
        }

        if (recvFirefly.d != 0)
        {
            OnlineMove.DByLastOnlineFrame = D = recvFirefly.d;
        }

        if (recvFirefly.width != 0)
            NodeWidth = recvFirefly.width;

        if (recvFirefly.itemtypeId != 0)
            ItemtypeId = recvFirefly.itemtypeId;

        if (recvFirefly.rushing != null)
            Rushing = recvFirefly.rushing.Value;
    }


    public void Update()
    {
        OnlineMove.Move();
    }


    public void Eaten(BaseObject unit)
    {
        Alive = false;
        if (OnEaten != null)
        {
            OnEaten(unit);
        }
    }

    /// <summary>
    /// Adds a push away from each worm closer than 400, weighted by 1/distance, so a worm at 100
    /// counts four times as much as one at 400; any worm closer than 200 sets Rushing. Inside the
    /// outer 10% of the normal world, a push of 1/distance-to-wall is added. It is added for the
    /// first matching wall only, checked in the order low X, high X, low Y, high Y.
    /// </summary>
    Vector3 StandaloneIsDanger()
    {
        Vector3 escape = Vector3.zero;
        Vector3 position = new Vector3(X, Y);

        foreach (Worm worm in ObjectManager<Worm>.dict.Values)
        {
            Vector3 wormPosition = new Vector3(worm.X, worm.Y);
            float distance = Helps.Vector2DistanceSpeed(wormPosition, position);
            if (distance < 400)
            {
                Vector3 away = position - wormPosition;
                escape += away.normalized / distance;
                if (distance < 200)
                {
                    Rushing = true;
                }
            }
        }

        if (X < ConfigManager.worldWidthNormal * 0.1f)
        {
            escape += new Vector3(1, 0) / X;
        }
        else if (X > ConfigManager.worldWidthNormal * 0.9f)
        {
            escape += new Vector3(-1, 0) / (ConfigManager.worldWidthNormal - X);
        }
        else if (Y < ConfigManager.worldHeightNormal * 0.1f)
        {
            escape += new Vector3(0, 1) / Y;
        }
        else if (Y > ConfigManager.worldHeightNormal * 0.9f)
        {
            escape += new Vector3(0, -1) / (ConfigManager.worldHeightNormal - Y);
        }

        return escape;
    }

    /// <summary>
    /// Keeps aiming at the same random point until the firefly is within NodeWidth of it, then
    /// picks a new one inside the middle 80% of the normal world. Returns the vector from the
    /// current position to that point.
    /// </summary>
    Vector3 standaloneSafe()
    {
        Vector3 position = new Vector2(X, Y);
        if (safePoint == Vector3.zero || Vector2.Distance(safePoint, position) < NodeWidth)
        {
            float safeX = UnityEngine.Random.Range(ConfigManager.worldWidthNormal * 0.1f, ConfigManager.worldWidthNormal * 0.9f);
            float safeY = UnityEngine.Random.Range(ConfigManager.worldHeightNormal * 0.1f, ConfigManager.worldHeightNormal * 0.9f);
            safePoint = new Vector3(safeX, safeY);
        }

        return safePoint - position;
    }

    float realSpeed()
    {
        if (Rushing)
        {
            return 2 * speed;
        }
        return speed;
    }

    /// <summary>
    /// deltaTime is in milliseconds: at speed 75, a step of 100 ms moves 7.5 units, or 15 while
    /// rushing.
    /// </summary>
    public void Move(int deltaTime)
    {
        X = (float)(X + Math.Cos(D) * realSpeed() * (deltaTime / 1000f));
        Y = (float)(Y + Math.Sin(D) * realSpeed() * (deltaTime / 1000f));
    }

    /// <summary>
    /// A non-zero danger vector resets the counter to 7 and steers away. Otherwise Rushing is
    /// cleared and the counter drops, so wandering resumes on the seventh quiet call in a row.
    /// </summary>
    public float NeedTurnAngle()
    {
        float angle = D;
        Vector3 dangerDirection = StandaloneIsDanger();
        if (dangerDirection != Vector3.zero)
        {
            danger = 7;
            angle = Angel(dangerDirection);
        }
        else
        {
            Rushing = false;
            danger--;
        }

        if (danger <= 0)
        {
            angle = Angel(standaloneSafe());
        }

        return angle;
    }

    /// <summary>
    /// Moves D toward angle by at most turnSpeed times the frame time and snaps to it once closer
    /// than one step. With a frame time of 0.02 s, one step is about 0.031 rad. Angel returns D
    /// plus or minus the gap, so the two values are compared directly without wrapping.
    /// </summary>
    public void Rotation(float angle)
    {
        float step = turnSpeed * 1f * Time.deltaTime;
        int direction;
        if (angle > D)
        {
            direction = 1;
        }
        else
        {
            direction = -1;
        }

        if (Mathf.Abs(D - angle) > step)
        {
            D = D + direction * step;
        }
        else
        {
            D = angle;
        }
    }

    /// <summary>
    /// Turns dir into an absolute heading. The unsigned angle between the current facing and dir,
    /// in radians, is added when the cross product's z is positive (dir lies counterclockwise) and
    /// subtracted otherwise. For example, D = 0 with dir (0,1) gives π/2.
    /// </summary>
    float Angel(Vector3 dir)
    {
        Vector3 forward = new Vector3(Mathf.Cos(D), Mathf.Sin(D));
        float angle = Vector3.Angle(forward, dir) * Mathf.Deg2Rad;
        if (Vector3.Cross(forward, dir).z > 0)
        {
            return D + angle;
        }
        return D - angle;
    }
}
