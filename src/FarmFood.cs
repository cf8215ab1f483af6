/*
 * Turns mouse holds and touches on the worm farm into food stars, and credits a worm's feed
 * counters when one of those stars is eaten. Update spends foodHp candy from WormFarmController
 * for each star it asks GenerateStar to spawn. GenerateStar clamps each star into a fixed
 * rectangle, registers it in ObjectManager<Star> and with StarManager, and hooks EatenStar to its
 * FarmOnEaten event. EatenStar adds food to the worm's today_feed and progress, capped by a daily
 * limit of 30000. Start must run first, because it looks up the scene objects by name that the
 * other methods use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


  
public class FarmFood : MonoBehaviour
{
    /// <summary>
    /// Shared by every FarmFood: it is both the candy cost of one star and the food that one star
    /// gives.
    /// </summary>
    public static int foodHp = 5;
    private RectTransform spoonBtn;
    private StarManager starmanager;
    private WormFarmController wormFarmcontroller;
    private PanelConfig panelconfig;

    /// <summary>
    /// Counter that gives each spawned star its Id; it only goes up.
    /// </summary>
    int starID = 0;

    /// <summary>
    /// These three fields define the rectangle that stars are clamped into: x runs from 667 to 2001
    /// and y from 375 to 1125.
    /// </summary>
    private Vector3 CenterPoint = new Vector2(1334, 750);
    private float width = 1334;
    private float hight = 750;

    /// <summary>
    /// Raycasts every UI element at the current mouse position and returns true on any hit. Touch
    /// positions are never tested here, only the mouse position.
    /// </summary>
    public static bool IsPointerOverGameObject()
    {
        //创建一个点击事件
        UnityEngine.EventSystems.PointerEventData eventData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        //把鼠标点击位置给这个事件
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        //定义要给一List链表，用于接收所以UI射线检测到的物体。之后遍历这个链表，看看里面是有EeventSystem脚本，还是Image组件，还是其他脚本。
        System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult> list = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
        //进行UI射线拾取检测。第一个参数是点击事件数据，第二个参数是链表，用来接收数据。
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventData, list);
        //返回链表的长度.0就是没有碰撞到UI物体
        return list.Count > 0;
    }
    /// <summary>
    /// This runs on every frame that the button or touch is held, so a held press keeps spawning
    /// one star per frame for as long as candy lasts.
    /// </summary>
    void Update()
    {
        //检测触控或者鼠标按下
        if (Input.GetMouseButton(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved )))
        {
            //判断是否在ui上响应
            if (IsPointerOverGameObject())
            {
                // A press that lands on UI spends no candy and spawns nothing.
                return;
            }
            // The check is strictly greater than, so at least foodHp + 1 candy must remain. The
            // mouse spawns here only when no touch does so in the loop below.
            if (Input.touchCount == 0 && wormFarmcontroller.CandyNumber > foodHp)
            {
                GenerateStar(GetWorldPos(Input.mousePosition), 1);
                wormFarmcontroller.CandyNumber -= foodHp;
                wormFarmcontroller.ChangeCandy();
            }

            // Each active touch spawns its own star, whatever its phase, as long as candy stays
            // above foodHp. ChangeCandy is called after every deduction.
            for (int j = 0; j < Input.touches.Length; j++)
            {
                if (wormFarmcontroller.CandyNumber > foodHp)
                {
                    GenerateStar(GetWorldPos(Input.touches[j].position), 1);
                    wormFarmcontroller.CandyNumber -= foodHp;
                    wormFarmcontroller.ChangeCandy();
                }
            }
        }
    }
    // Use this for initialization
    void Start()
    {

        // Each of these objects must exist in the scene under exactly this name, or the lookup
        // fails here.
        spoonBtn = GameObject.Find("FeedSpoon").GetComponent<RectTransform>();
        starmanager = GameObject.Find("StarManager").GetComponentInChildren<StarManager>();
        wormFarmcontroller = GameObject.Find("MainController").GetComponent<WormFarmController>();
        panelconfig = GameObject.Find("WormFarmPanel").GetComponent<PanelConfig>();


    }

    /// <summary>
    /// For each of count stars, builds a Star with a random colour index from 0 to 10 and a random
    /// offset of -50 to 49 on each axis, then clamps it. For example, pos.x 1990 with an offset of
    /// 30 gives 2020, which is clamped to 2001.
    /// </summary>
    public void GenerateStar(Vector2 pos, int count)
    {
        for (int i = 0; i < count; i++)
        {
            Star star = new Star();

            int colornum = UnityEngine.Random.Range(0, 11);   //根据随机数colornum生成随机颜色
            float r = (float)UnityEngine.Random.Range(-50, 50);
            float angle = (float)UnityEngine.Random.Range(-50, 50);

            float x = pos.x + r;
            float y = pos.y + angle;
            int hp = Convert.ToInt32(foodHp);
            if (x < CenterPoint.x - width / 2)
            {
                x = CenterPoint.x - width / 2;
            }
            if (x > CenterPoint.x + width / 2)
            {
                x = CenterPoint.x + width / 2;
            }
            if (y < CenterPoint.y - hight / 2)
            {
                y = CenterPoint.y - hight / 2;
            }
            if (y > CenterPoint.y + hight / 2)
            {
                y = CenterPoint.y + hight / 2;
            }
            // foodHp is cast to byte, so only values from 0 to 255 keep their value.
            star.Hp = (byte)hp;
            star.Id = (uint)starID;
            starID += 1;
            star.ColorN = (byte)colornum;
            star.X = x;
            star.Y = y;
            star.FarmOnEaten += EatenStar;
            ObjectManager<Star>.Push(star);
            starmanager.NearGameObject(star);
        }
    }

    /// <summary>
    /// This is the FarmOnEaten handler. One level costs (int)(300 * Hp^0.7); for Hp 1000 that is
    /// about 37763. With today_feed 0 and progress 0, 30000 + 0 &lt;= 37763, so the first branch
    /// runs. The first and last branches add at most what is left of the 30000 daily room, and the
    /// middle branch adds the full foodHp. After that, the panel is refreshed and the star is
    /// passed to FarStarAgent.
    /// </summary>
    private void EatenStar(Worm worm, Star star)
    {
        if (30000 - wormFarmcontroller.myworm[worm.FarmFeedNum].today_feed + wormFarmcontroller.myworm[worm.FarmFeedNum].progress <= (int)(300 * Mathf.Pow(worm.Hp, 0.7f)))//判断不足一级且不足今日最大值
        {
            int bufferValue = 30000 - wormFarmcontroller.myworm[worm.FarmFeedNum].today_feed; //虫虫差的经验值
            // For example, with today_feed at 29998 and foodHp at 5, only 2 is added.
            if (FarmFood.foodHp <= bufferValue)
            {
                wormFarmcontroller.myworm[worm.FarmFeedNum].today_feed += FarmFood.foodHp;
                wormFarmcontroller.myworm[worm.FarmFeedNum].progress += FarmFood.foodHp;
                worm.farmFoodNum += FarmFood.foodHp;
            }
            else
            {
                wormFarmcontroller.myworm[worm.FarmFeedNum].today_feed += bufferValue;
                wormFarmcontroller.myworm[worm.FarmFeedNum].progress += bufferValue;
                worm.farmFoodNum += bufferValue;
            }
        }
        else if (30000 - 300 * Mathf.Pow(worm.Hp + 1, 0.7f) - wormFarmcontroller.myworm[worm.FarmFeedNum].today_feed - (300 * Mathf.Pow(worm.Hp, 0.7f) - wormFarmcontroller.myworm[worm.FarmFeedNum].progress) > 0)//判断可以升级
        {
            wormFarmcontroller.myworm[worm.FarmFeedNum].today_feed += FarmFood.foodHp;
            wormFarmcontroller.myworm[worm.FarmFeedNum].progress += FarmFood.foodHp;
            worm.farmFoodNum += FarmFood.foodHp;
        }
        else    //加不满但今天没达到最大值
        {
            int bufferValue = Mathf.Min(FarmFood.foodHp, 30000 - wormFarmcontroller.myworm[worm.FarmFeedNum].today_feed); //这颗星的食物, 不超过今日余量
            wormFarmcontroller.myworm[worm.FarmFeedNum].today_feed += bufferValue;
            wormFarmcontroller.myworm[worm.FarmFeedNum].progress += bufferValue;
            worm.farmFoodNum += bufferValue;
        }
        panelconfig.UpdateWormInit(worm.FarmFeedNum);
        wormFarmcontroller.FarStarAgent(star);
    }

    /// <summary>
    /// The depth is the z distance between this object and the main camera, so the point lands on
    /// this object's plane. GenerateStar takes a Vector2, so z is dropped there.
    /// </summary>
    private Vector3 GetWorldPos(Vector2 screenPos)
    {
        Camera cam = Camera.main;
        return cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, Mathf.Abs(transform.position.z - cam.transform.position.z)));
    }

}
