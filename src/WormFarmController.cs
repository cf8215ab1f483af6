using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


/// <summary>
/// Spawns the player's worms into the farm, runs their AI every frame, and moves the camera to
/// follow a chosen worm.
/// </summary>
public class WormFarmController : MonoBehaviour
{
    /// <summary>
    /// the calsses of the star manager
    /// </summary>
    private StarManager starManager;
    /// <summary>
    /// the calsses of the worm manager
    /// </summary>
    private WormManager wormManager;

    private int wormID;
    /// <summary>
    /// the time of exe
    /// </summary>
    private int intervalT;
    /// <summary>
    /// the begin time 
    /// </summary>
    private float timer;
    /// <summary>
    /// the position of the birth
    /// </summary>
    private Vector3 bornPoint;
    /// <summary>
    /// the last time of the birth worm
    /// </summary>
    private float lastBornTime;
    /// <summary>
    /// the calsses of the panelconfig
    /// </summary>
    private PanelConfig panelconfig;
    /// <summary>
    /// the number of candy
    /// </summary>
    [HideInInspector]
    public int CandyNumber;
    /// <summary>
    /// the num of the myworm watch by the camera
    /// </summary>
    [HideInInspector]
    public int cameraWormNum = -1;

    private Worm CameraWorm;
    
    /// <summary>
    /// myworm is my worms' info
    /// </summary>
    public MyWorm[] myworm;

    /// <summary>
    /// the worm nums already born
    /// </summary>
    private int count;
    // Use this for initialization
    void Awake()
    {
        this.panelconfig = GameObject.Find("WormFarmPanel").GetComponent<PanelConfig>();
        this.starManager = GameObject.Find("StarManager").GetComponent<StarManager>();
        this.wormManager = GameObject.Find("WormManager").GetComponent<WormManager>();
    }
    void Start()
    {
        myworm = NewIndexManager.worm.worms;
        this.bornPoint = GameObject.Find("BornPoint").transform.position;
        if (myworm != null)
            panelconfig.MemberCount = myworm.Length;
        CandyNumber = ConfigManager.user.balance;
        ChangeCandy();
    }
    /// <summary>
    /// when the candy change
    /// </summary>
    public void ChangeCandy()
    {
        panelconfig.CandyNumber = CandyNumber.ToString();
    }
    private void Update()
    {
        if (myworm == null)
            return;
        // Spawns one worm every 3 seconds, in array order. count is also the index of the next
        // worm to spawn.
        if (Time.time - lastBornTime > 3 && count < myworm.Length)
        {
            GenerateWorm(count, myworm[count].id, myworm[count].hp,(byte)myworm[count].wormtype_id);
            lastBornTime = Time.time;
            count++;
        }
        
        // Worm.Move takes milliseconds, for example 16 at 60 fps.
        this.intervalT = (int)(Time.deltaTime * 1000);
        foreach (var item in ObjectManager<Worm>.dict.Values)
        {
            // cameraWormNum is an index into myworm, and -1 means no worm is followed.
            if (cameraWormNum == item.FarmFeedNum)
                CameraWorm = item;
            if (cameraWormNum == -1)
                CameraWorm = null;
            // HP lives in myworm, where PanelConfig raises it, and is copied onto the live worm
            // every frame.
            item.Hp = (uint)myworm[item.FarmFeedNum].hp;
            item.Move(this.intervalT);
            item.target = item.wormAIFarm();
            // Same 30000 limit as PanelConfig.max. A full worm stops rushing.
            if (myworm[item.FarmFeedNum].today_feed >= 30000)
            {
                item.isEatFull = true;
                item.rushing = false;
            }
            if (item.dangerFarm <= 0)
            {
                item.targetD = item.FindFoodFarm();
            }
            else 
            {
                item.targetD = item.target; 
            }
            item.CalculateRotation(item.targetD);
            // A worm that has spun more than 200 times is switched to target-driven steering to
            // break the loop.
            if(item.spinCount >200)
            {
                item.rushing = false;
                item.dangerFarm = 1;
            }
        }
        
    }
    private void LateUpdate()
    {
        if (CameraWorm != null)
        {
            // A new one-second tween starts every frame while a worm is followed. The x offset is
            // pixelWidth/20, which keeps the worm off the center of the screen.
            DOTween.To(() => Camera.main.transform.position, r => Camera.main.transform.position = r, new Vector3(CameraWorm.X + Camera.main.pixelWidth / 20, CameraWorm.Y, -10), 1f);
        }
    }

    /// <summary>
    /// define a new worm by worm info and worm id
    /// </summary>
    /// <param name="feedNum">id in myworms(json)</param>
    /// <param name="id">worm id in worms(bin)</param>
    /// <param name="hp">worm hp</param>
    /// <param name="wormtypeid">>worm wormtype id</param>
    private void GenerateWorm(int feedNum, int id, int hp,byte wormtypeid)
    {
        Worm worm = DefineWorm(feedNum, id, hp, wormtypeid);
        this.wormManager.NearGameObject(worm);
        ObjectManager<Worm>.Push(worm);
    }
    /// <summary>
    /// define a new worm
    /// </summary>
    /// <param name="feedNum">id in myworms(json)</param>
    /// <param name="id">worm id in worms(bin)</param>
    /// <param name="hp">worm hp</param>
    /// <param name="wormtypeid">>worm wormtype id</param>
    /// <returns>a new worm</returns>
    private Worm DefineWorm(int feedNum, int id, int hp, byte wormtypeid)
    {
        Worm worm = new Worm(false);

        worm.body.Add(new float[] { this.bornPoint.x, this.bornPoint.y });
        // The spawn waypoint is timestamped in milliseconds of game time.
        worm.PushWayPoint(this.bornPoint.x, this.bornPoint.y, (long)(Time.time * 1000));
        // Random start heading between 45 and 134 degrees.
        var angle = UnityEngine.Random.Range(45, 135) * Mathf.Deg2Rad;
        worm.D = angle;
        // FarmFeedNum is the index into myworm that ties this worm to its data and its UI row.
        worm.FarmFeedNum = feedNum;
        worm.Hp = (uint)hp;
        worm.SetWormTypeId(wormtypeid);
        worm.Alive = true;
        worm.rMagnet = 2.1f;
        worm.Id = (uint)id;
        return worm;

    }
    public void FarStarAgent(Star star)
    {
        StartCoroutine(FarStar(star));
    }

    private IEnumerator FarStar(Star star)
    {
        // A star that is dying is removed from the registry, and after a 2-second delay it is
        // still passed to the manager.
        if (star.WillBeDead || !star.Alive)
        {
            ObjectManager<Star>.Delete(star.Id);
            yield return new WaitForSeconds(2);
        }

        starManager.FarGameObject(star);
    }
    private void OnDestroy()
    {
        // Clears the shared object registries so worms do not carry over when the scene reloads.
        ObjectManager.Clear();
    }
    /// <summary>
    /// get the real world posstion by the screen position
    /// </summary>
    /// <param name="screenPos">the screen position</param>
    /// <returns>world position</returns>
    public Vector3 GetWorldPos(Vector2 screenPos)
    {
        Camera camera = Camera.main;
        // Depth is the distance from the camera to this object's plane, so the point lands on that
        // plane.
        return camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, Mathf.Abs(transform.position.z - camera.transform.position.z)));
    }

}
