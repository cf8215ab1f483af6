/*
 * Draws markers on a UI minimap for three game modes. Each Refresh method first copies every known
 * id into unUsedId. The Update methods then create a pooled MiniMapFlag for each new id and remove
 * each id they see again from that list. RemoveUnUsed returns the flags of the ids left over to
 * MapFlagManager. Positions are scaled from world coordinates using the world size given to
 * SetWorldSize and the minimap rect read in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class MiniMap : MonoBehaviour
{ 
    [SerializeField]
    private Sprite changdu;
    [SerializeField]
    private Sprite cili;
    [SerializeField]
    private Sprite sudu;
    [SerializeField]
    Sprite map_firefly;
    [SerializeField]
    Sprite tower_red;
    [SerializeField]
    Sprite tower_blue;
    [SerializeField]
    Sprite crystal_red;
    [SerializeField]
    Sprite crystal_blue;
    [SerializeField]
    Sprite mobaMap;

    /// <summary>
    /// Flag sizes in minimap UI units, one per kind of marker.
    /// </summary>
    Vector2 buildingSize = new Vector2(20, 18);
    Vector2 wormAvatarSize = new Vector2(34, 34);
    Vector2 wormPointSize = new Vector2(14, 14);
    Vector2 wormPointBigSize = new Vector2(20, 20);
    Vector2 fireflySize = new Vector2(20, 20);

    /// <summary>
    /// Read once from the RectTransform in Awake; every marker position scales to these values.
    /// </summary>
    private float miniMapWidth; // these value is dependent
    private float miniMapHeight;
    private bool isSetWorldSize = false;
    private uint worldWidth;
    private uint worldHeight;

    private MapFlagManager manager;

    //worm背景 
    public Sprite redBg;
    public Sprite yellowBg;
    public Sprite blueBg;
    public Sprite whiteBg;

    //worm背景(拥有最高hp,领先玩家池)
    public Sprite redLeadBg;
    public Sprite yellowLeadBg;
    public Sprite blueLeadBg;
    public Sprite whiteLeadBg;

    //worm兵
    public Sprite redPoint;
    public Sprite yellowPoint;
    public Sprite bluePoint;
    public Sprite whitePoint;

    public Sprite greedPoint;
    public Sprite champion;
    

    public void Awake()
    {
        // Moba games swap the background image for the Moba map.
        if (ConfigManager.gameMode == GameMode.Moba)
            GetComponent<Image>().sprite = mobaMap;
        // Requires a child named MapFlagManager to supply pooled flags.
        manager = transform.Find("MapFlagManager").GetComponent<MapFlagManager>();
        RectTransform rt = GetComponent<RectTransform>();
        miniMapWidth = rt.rect.width;
        miniMapHeight = rt.rect.height;
    }

    public void SetWorldSize(uint width, uint height)
    {
        isSetWorldSize = true;
        worldWidth = width;
        worldHeight = height;
    }

    private Vector2 toMiniMapPosition(double x, double y)
    {
        // Linear scaling; for example, on a 1000×800 world and a 200×160 minimap, the point (500,
        // 400) maps to (100, 80). The result is used as an anchoredPosition.
        return new Vector2((float)x / (float)worldWidth * miniMapWidth, (float)y / (float)worldHeight * miniMapHeight);
    }

    public void RefreshMiniMapInTa(SimpleWorm[] wormHeros, SimpleWorm character, RecvFirefly[] flyers)
    {
        // Ta mode draws fireflies and then heroes.
        unUsedId = new List<uint>(flagDict.Keys);
        UpdateFirefly(flyers);
        UpdateWormAvatar(wormHeros, character);
        RemoveUnUsed();
    }

    public void RefreshMiniMapInMoba(SimpleWorm[] wormHeros, SimpleWorm[] wormSoldiers, RecvBuilding[] buildings, SimpleWorm character, RecvFirefly[] flyers)
    {
        // Moba mode adds soldiers and buildings to the heroes and fireflies.
        unUsedId = new List<uint>(flagDict.Keys);
        UpdateWormAvatar(wormHeros, character);

        UpdateWormSoldier(wormSoldiers);
        UpdateBuilding(buildings);
        UpdateFirefly(flyers);
        RemoveUnUsed();
    }

    public void RefreshMiniMapInNormal(RecvFirefly[] fireflys, SimpleWorm wormChampion, SimpleWorm character, SimpleWorm[] friends)
    {
        unUsedId = new List<uint>(flagDict.Keys);

        SimpleWorm[] championAndCharacter;
        // When the player is the champion, only one entry is passed. Otherwise the second pass
        // would find the flag made by the first one and repaint it with whitePoint.
        if (wormChampion.id == character.id)
        {
            championAndCharacter = new SimpleWorm[] { wormChampion };
        }
        else { 
            championAndCharacter = new SimpleWorm[] { wormChampion, character };
        }
        // Friends are drawn before the champion and character, so if a friend is also one of them,
        // the later sprite wins.
        UpdateWormFriend(friends);
        UpdateWormChampionAndCharacter(championAndCharacter);
        
        UpdateFirefly(fireflys);
        RemoveUnUsed();
    }

    /// <summary>
    /// Maps each drawn entity id to its flag. Worms, buildings and fireflies all share this one key
    /// space.
    /// </summary>
    Dictionary<uint, MiniMapFlag> flagDict = new Dictionary<uint, MiniMapFlag>();
    /// <summary>
    /// Ids from before this refresh that have not yet been seen in it.
    /// </summary>
    List<uint> unUsedId;

    private void UpdateWormAvatar(SimpleWorm[] worms, SimpleWorm character) {
        MiniMapFlag miniMapFlag;
        SimpleWorm worm;

        Sprite bg = null;
        //添加血量最大worm，使得这些worm的类型与作为领先点的worm的类型不同
        List<ushort> flagTypeList = new List<ushort>();//保存领先玩家池的worm 

        if (worms != null)
        {
            // Sorting by hp in descending order makes the first worm of each team the highest-hp
            // one, and only that worm gets a Lead background. For example, team 1 worms with hp 50
            // and 30 get redLeadBg and redBg. The player's own worm uses white backgrounds, but
            // still competes within its team.
            worms = worms.OrderByDescending(w => w.hp).ToArray();//按照血量从大到小排序
            for (int i = 0; i < worms.Length; i++)
            {
                worm = worms[i];
                //设置MiniMapFlag图层背景
                if (worm.id == character.id)
                {
                    if (!flagTypeList.Contains(worm.teamId))
                    {
                        bg = whiteLeadBg;
                    }
                    else
                    {
                        bg = whiteBg;
                    }
                }
                else if (worm.teamId == 1)
                {
                    if (!flagTypeList.Contains(worm.teamId))
                    {
                        bg = redLeadBg;
                    }
                    else
                    {
                        bg = redBg;
                    }
                }
                else if (worm.teamId == 2)
                {
                    if (!flagTypeList.Contains(worm.teamId))
                    {
                        bg = blueLeadBg;
                    }
                    else
                    {
                        bg = blueBg;
                    }
                }
                else if (worm.teamId == 3)
                {
                    if (!flagTypeList.Contains(worm.teamId))
                    {
                        bg = yellowLeadBg;
                    }
                    else
                    {
                        bg = yellowBg;
                    }
                }

                if (!flagDict.ContainsKey(worm.id))
                {
                    // The avatar comes from Resources by the worm type's English name, and is
                    // loaded only when the flag is created; existing flags keep theirs.
                    string path = ConfigManager.wormtypes[(int)worm.wormtypeId].name_en;
                    Sprite avatarSprite = Resources.Load<Sprite>("shop/wormsmall/worm/" + path);
                    miniMapFlag = manager.OutPool();
                    flagDict.Add(worm.id, miniMapFlag);
                    if (character.id == worm.id) {
                        // The player's avatar is drawn 1.3 times larger: 34 becomes 44.2.
                        miniMapFlag.SetSizeDelta(wormAvatarSize * 1.3f);
                    }
                    else
                    {
                        miniMapFlag.SetSizeDelta(wormAvatarSize);
                    }
                    miniMapFlag.SetAvatarSprite(avatarSprite);
                }
                else
                {
                    miniMapFlag = flagDict[worm.id];
                    unUsedId.Remove(worm.id);
                }

                // The team is recorded after its background is chosen, so only the first worm of
                // each team gets the lead version.
                flagTypeList.Add(worm.teamId);

                miniMapFlag.SetPosition(toMiniMapPosition(worm.x, worm.y));
                // The background is reapplied on every refresh because the highest-hp worm can
                // change.
                miniMapFlag.SetMainSprite(bg);
            }
        }
    }

    private void UpdateWormSoldier(SimpleWorm[] worms)
    {

        MiniMapFlag miniMapFlag;
        Sprite bg = null;

        if (worms != null)
        {
            for (int i = 0; i < worms.Length; i++)
            {
                SimpleWorm worm = worms[i];
                //设置MiniMapFlag图标
                if (!flagDict.ContainsKey(worm.id))
                {
                    // Teams 1, 2 and 3 use red, blue and yellow points. The sprite and size are
                    // set only at creation, while the position updates on every refresh.
                    if (worm.teamId == 1)
                    {
                        bg = redPoint;
                    }
                    else if (worm.teamId == 2)
                    {
                        bg = bluePoint;
                    }
                    else if (worm.teamId == 3)
                    {
                        bg = yellowPoint;
                    }

                    miniMapFlag = manager.OutPool();
                    flagDict.Add(worm.id, miniMapFlag);

                    miniMapFlag.SetSizeDelta(wormPointSize);
                    miniMapFlag.SetMainSprite(bg);
                }
                else
                {
                    miniMapFlag = flagDict[worm.id];
                    unUsedId.Remove(worm.id);
                }

                miniMapFlag.SetPosition(toMiniMapPosition(worm.x, worm.y));
            }
        }
    }

    private void UpdateWormFriend(SimpleWorm[] friendsWorms)
    {
        if (friendsWorms != null)
            for (int i = 0; i < friendsWorms.Length; i++)
            {
                SimpleWorm worm = friendsWorms[i];
                MiniMapFlag miniMapFlag;
                if (!flagDict.ContainsKey(worm.id))
                {
                    miniMapFlag = manager.OutPool();
                    flagDict.Add(worm.id, miniMapFlag);

                    miniMapFlag.SetMainSprite(greedPoint);
                    miniMapFlag.SetSizeDelta(wormPointBigSize);
                }
                else
                {
                    miniMapFlag = flagDict[worm.id];
                    unUsedId.Remove(worm.id);
                    // The sprite is reapplied to existing flags, so an id earlier drawn as
                    // champion or character switches to greedPoint.
                    miniMapFlag.SetMainSprite(greedPoint);
                }

                miniMapFlag.SetPosition(toMiniMapPosition(worm.x, worm.y));
            }
    }

    private void UpdateWormChampionAndCharacter(SimpleWorm[] championAndCharacter)
    {
        MiniMapFlag miniMapFlag;
        Sprite sprite = null;
        if (championAndCharacter != null)
            for (int i = 0; i < championAndCharacter.Length; i++)
            {
                SimpleWorm worm = championAndCharacter[i];
                // Index 0 is always the champion and index 1 the player. The sprite is set on
                // every refresh because the champion can change.
                if (i == 0)
                {
                    sprite = champion;
                }
                else if (i == 1)
                {
                    sprite = whitePoint;
                }

                if (!flagDict.ContainsKey(worm.id))
                {
                    miniMapFlag = manager.OutPool();
                    flagDict.Add(worm.id, miniMapFlag);

                    miniMapFlag.SetSizeDelta(wormPointBigSize);
                }
                else
                {
                    miniMapFlag = flagDict[worm.id];
                    unUsedId.Remove(worm.id);
                }
                miniMapFlag.SetPosition(toMiniMapPosition(worm.x, worm.y));
                miniMapFlag.SetMainSprite(sprite);
            }
    }

    private void UpdateBuilding(RecvBuilding[] buildings)
    {
        MiniMapFlag miniMapFlag;
        Sprite sprite = null;

        if (buildings != null)
            for (int i = 0; i < buildings.Length; i++)
            {
                RecvBuilding building = buildings[i];

                if (!flagDict.ContainsKey(building.id))
                {
                    // A firefly home uses map_firefly whatever its team. Otherwise team 1 gets red
                    // art and any other team gets blue, split into tower and crystal.
                    if (building.buildingType == BuildingType.fireflyHome)
                    {
                        sprite = map_firefly;
                    }
                    else if (building.teamId == 1)
                    {
                        if (building.buildingType == BuildingType.defenseTower)
                            sprite = tower_red;
                        else
                            sprite = crystal_red;
                    }
                    else if (building.buildingType == BuildingType.defenseTower)
                    {
                        sprite = tower_blue;
                    }
                    else
                    {
                        sprite = crystal_blue;
                    }

                    miniMapFlag = manager.OutPool();
                    flagDict.Add(building.id, miniMapFlag);

                    // A building's position is set only when its flag is created; later
                    // coordinates for the same id are not applied.
                    miniMapFlag.SetPosition(toMiniMapPosition(building.x, building.y));
                    miniMapFlag.SetMainSprite(sprite);
                    miniMapFlag.SetSizeDelta(buildingSize);
                }
                else
                {
                    miniMapFlag = flagDict[building.id];
                    unUsedId.Remove(building.id);
                }

                // The attack marker shows only when the building is hit and belongs to the local
                // team. It is called on every refresh, which advances its pulse animation.
                miniMapFlag.SetAttackStatus(building.beAttacked && building.teamId == ConfigManager.gameTeamId);
            }
    }

    private void UpdateFirefly(RecvFirefly[] fireflys)
    {
        MiniMapFlag flag;
        Sprite fireflySprite = null;

        if (fireflys != null)
            for (int i = 0; i < fireflys.Length; i++)
            {
                if (!flagDict.ContainsKey(fireflys[i].id))
                {
                    byte type = fireflys[i].itemtypeId;
                    // The sprite is picked by item type id and set only when the flag is created;
                    // the position updates on every refresh.
                    if (type == 205)
                    {
                        fireflySprite = changdu;
                    }
                    else if (type == 207)
                    {
                        fireflySprite = cili;
                    }
                    else if (type == 208)
                    {
                        fireflySprite = sudu;
                    }
                    flag = manager.OutPool();
                    flagDict.Add(fireflys[i].id, flag);

                    flag.SetMainSprite(fireflySprite);
                    flag.SetSizeDelta(fireflySize);
                }
                else
                {
                    flag = flagDict[fireflys[i].id];
                    unUsedId.Remove(fireflys[i].id);
                }
                flag.SetPosition(toMiniMapPosition(fireflys[i].x, fireflys[i].y));
            }
    }

    private void RemoveUnUsed()
    {
        for (int i = 0; i < unUsedId.Count; i++)
        {
            // The flag goes back to the pool and its id leaves flagDict, so the next refresh's id
            // list no longer includes it.
            manager.InPool(flagDict[unUsedId[i]]);
            flagDict.Remove(unUsedId[i]);
        }
    }
}
