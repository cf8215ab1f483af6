/*
 * Drives the visuals of one building. Awake finds shared UI objects, but only in Moba mode. Init,
 * run once logicObject is set, places and scales the building, picks sprites by building type and
 * team, and adds rotating effects. While the game is running, Update compares the player's worm
 * position against the attack range. The shared building bar is shown for the building in range,
 * and the screen mask switches to danger for enemy buildings. The onetime and danger flags restore
 * the bar and mask exactly once, when the worm leaves, the game stops or the building dies.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BuildingController : BaseController<Building>
{
    [SerializeField] private Sprite bluePic1;
    [SerializeField] private Sprite bluePic2;
    [SerializeField] private Sprite bluePic3;
    [SerializeField] private Sprite bluePic4;
    [SerializeField] private Sprite redPic1;
    [SerializeField] private Sprite redPic2;
    [SerializeField] private Sprite redPic3;
    [SerializeField] private Sprite redPic4;
    /// <summary>
    /// Image on the GameHub object; every building controller writes its danger or safe sprite to
    /// this one image.
    /// </summary>
    private Image mask;
    [SerializeField]
    private Sprite dangerMask;
    [SerializeField]
    private Sprite safeMask;
    [SerializeField]
    private Sprite fireFlyHome;

    [SerializeField]
    private Sprite redDefense;
    [SerializeField]
    private Sprite blueDefense;
    [SerializeField]
    private Sprite redTower;
    [SerializeField]
    private Sprite blueTower;
    [SerializeField]
    private Sprite redSoulCrystal;
    [SerializeField]
    private Sprite redCrystal;
    [SerializeField]
    private Sprite blueSoulCrystal;
    [SerializeField]
    private Sprite blueCrystal;
    [SerializeField]
    private TextMesh hpText;

    private GameObject buildingBar;
    private BuildingBarController barController;
    private Worm worm;
    /// <summary>
    /// Attack distance copied in Init and compared against world distance to the worm.
    /// </summary>
    private float rang;
    /// <summary>
    /// maxHp as a float, so the bar ratio is a float division.
    /// </summary>
    private float max;
    private bool isShowGuidance = false;
    /// <summary>
    /// True while this building has switched the bar on; it lets later frames hide the bar only
    /// once.
    /// </summary>
    private bool onetime = false;
    /// <summary>
    /// True only while this building has put up the danger mask, so only the building that set it
    /// restores the safe sprite.
    /// </summary>
    private bool danger = false;
    private GameController gamecontroller;
    /// <summary>
    /// In other game modes these references stay unset.
    /// </summary>
    private void Awake()
    {
        if (ConfigManager.gameMode == GameMode.Moba)
        {
            buildingBar = GameObject.Find("buildingbar");
            barController = buildingBar.GetComponent<BuildingBarController>();
            mask = GameObject.Find("GameHub").GetComponent<Image>();
            gamecontroller = GameObject.Find("MainController").GetComponent<GameController>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Firefly homes never show the bar and never refresh hp text, matching the empty visuals
        // Init gives them.
        if (logicObject.BuildingType == BuildingType.fireflyHome) return;
        if (ConfigManager.gameStatus == GameStatus.GameBegin)
        {
            worm = gamecontroller.GetCharacter();
            if (worm != null && worm.Alive)
            {
                Vector3 disVector = new Vector3(worm.X, worm.Y, 0);
                // A building at 0 hp does not show the bar even with the worm inside its range.
                if (rang > Vector3.Distance(disVector, transform.position) && logicObject.Hp > 0)
                {
                    barController.SetStatus(true);
                    onetime = true;
                    barController.SetBuilding(logicObject);
                    // For example, Hp 300 with maxHp 1200 gives a bar fill of 0.25.
                    barController.SetPersent((float)logicObject.Hp / max);
                    // Buildings of the worm's own team show the bar but leave the mask alone.
                    if (worm.TeamManager.teamId != logicObject.TeamManager.teamId)
                    {
                        danger = true;
                        mask.sprite = dangerMask;
                    }
                }
                else if (onetime)
                {
                    // Leaving the range restores the safe mask only if this building had set
                    // danger.
                    if (danger)
                    {
                        mask.sprite = safeMask;
                        danger = false;
                    }
                    barController.SetStatus(false);
                    onetime = false;
                }
            }
            // Hp text refreshes every frame while the game runs, even when no worm is alive.
            hpText.text = logicObject.Hp.ToString();
        }
        else if (onetime)
        {
            // When the game is no longer running, a bar and mask held by this building are
            // released the same way.
            if (danger)
            {
                mask.sprite = safeMask;
                danger = false;
            }
            barController.SetStatus(false);
            onetime = false;
        }

    }

    /// <summary>
    /// Adds two children from the BuildingEffect prefab at the same scale, showing pic1 and pic2.
    /// They rotate linearly in opposite directions, a full turn every 45 seconds, looping.
    /// </summary>
    private void SetBuildingEffect(Sprite pic1, Sprite pic2, Vector3 scale)
    {
        Object buildingEffectPrefab = ResourcesLoader.Load("Effect/BuildingEffect");
        GameObject buildingEffect = Instantiate(buildingEffectPrefab, transform) as GameObject;
        buildingEffect.transform.localScale = scale;
        buildingEffect.transform.localPosition = Vector3.zero;
        buildingEffect.GetComponent<SpriteRenderer>().sprite = pic1;
        Hashtable playPara1 = new Hashtable();
        playPara1.Add("easeType", iTween.EaseType.linear);
        playPara1.Add("loopType", "loop");
        playPara1.Add("time", 45f);
        playPara1.Add("z", -360);
        iTween.RotateAdd(buildingEffect, playPara1);

        GameObject buildingEffect2 = Instantiate(buildingEffectPrefab, transform) as GameObject;
        buildingEffect2.transform.localScale = scale;
        buildingEffect2.transform.localPosition = Vector3.zero;
        buildingEffect2.GetComponent<SpriteRenderer>().sprite = pic2;
        Hashtable playPara2 = new Hashtable();
        playPara2.Add("easeType", iTween.EaseType.linear);
        playPara2.Add("loopType", "loop");
        playPara2.Add("time", 45f);
        playPara2.Add("z", 360);
        iTween.RotateAdd(buildingEffect2, playPara2);
    }

    public override void Init()
    {
        rang = logicObject.attackDistance;
        max = (float)logicObject.maxHp;
        transform.position = new Vector3(logicObject.X, logicObject.Y);
        // Scale is NodeWidth divided by 180: a NodeWidth of 360 gives a scale of 2.
        var scalVal = logicObject.NodeWidth / 180f;
        transform.localScale = new Vector3(scalVal, scalVal);

        //添加特效
        var towerBG = GetComponent<SpriteRenderer>();//底座
        // Children 0 and 2 are read by index, so Init depends on the prefab's child order; child 1
        // is not touched here.
        var towerImg = transform.GetChild(0).GetComponent<SpriteRenderer>();//炮塔
        var defenseImg = transform.GetChild(2).GetComponent<SpriteRenderer>();//防御塔
        // Sorting orders stack upward: base, then turret, then defense image, then hp text.
        towerImg.sortingOrder = towerBG.sortingOrder + 1;
        defenseImg.sortingOrder = towerImg.sortingOrder + 1;
        hpText.transform.GetComponent<MeshRenderer>().sortingOrder = defenseImg.sortingOrder + 1;
        if (logicObject.BuildingType == BuildingType.defenseTower)
        {
            defenseImg.transform.localScale = new Vector3(3.598f, 3.598f, 3.598f);
            // Team 1 gets the red sprites; any other team id gets blue.
            if (logicObject.TeamManager.teamId == 1)//red
            {
                towerImg.sprite = redTower;
                towerBG.sprite = null;
                defenseImg.sprite = redDefense;
                // Each tower gets two effect pairs, four rotating sprites in all. The first pair
                // matches the defense image scale and the second uses unit scale.
                SetBuildingEffect(redPic1, redPic2, new Vector3(3.598f, 3.598f, 3.598f));
                SetBuildingEffect(redPic3, redPic4, Vector3.one);
            }
            else
            {
                towerBG.sprite = null;
                defenseImg.sprite = blueDefense;
                towerImg.sprite = blueTower;
                SetBuildingEffect(bluePic1, bluePic2, new Vector3(3.598f, 3.598f, 3.598f));
                SetBuildingEffect(bluePic3, bluePic4, Vector3.one);
            }
        }
        if (logicObject.BuildingType == BuildingType.soulTower)
        {
            defenseImg.transform.localScale = new Vector3(2.155f, 2.155f, 2.155f);
            if (logicObject.TeamManager.teamId == 1)
            {
                towerBG.sprite = redSoulCrystal;
                towerImg.sprite = redCrystal;
                defenseImg.sprite = redDefense;
                SetBuildingEffect(redPic1, redPic2, new Vector3(2.155f, 2.155f, 2.155f));
                SetBuildingEffect(redPic3, redPic4, Vector3.one);
            }
            else
            {
                defenseImg.sprite = blueDefense;
                towerBG.sprite = blueSoulCrystal;
                towerImg.sprite = blueCrystal;
                SetBuildingEffect(bluePic1, bluePic2, new Vector3(2.155f, 2.155f, 2.155f));
                SetBuildingEffect(bluePic3, bluePic4, Vector3.one);
            }
        }
        if (logicObject.BuildingType == BuildingType.fireflyHome)
        {
            // A firefly home hides every sprite and its text.
            towerBG.sprite = null;
            towerImg.sprite = null;
            hpText.text = null;
            defenseImg.sprite = null;
        }
    }

    /// <summary>
    /// The destroy effect is placed beside the building under the same parent. Deactivating the
    /// object stops its Update, so the shared bar and mask must be released here or they would stay
    /// in this building's state.
    /// </summary>
    protected override void Die()
    {
        GameObject die = Instantiate<GameObject>(ResourcesLoader.Load("Effect/buildingDestory"));
        die.transform.parent = transform.parent;
        die.transform.localPosition = transform.localPosition;
        die.transform.localScale = Vector3.one;
        transform.gameObject.SetActive(false);

        if (danger)
        {
            mask.sprite = safeMask;
            danger = false;
        }
        if (onetime)
        {
            barController.SetStatus(false);
            onetime = false;
        }

        // 血量为0，摧毁，不销毁
    }
}
