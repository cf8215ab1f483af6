/*
 * Holds the client's global settings as static members, most of them filled in one pass by
 * SetByAllConfigs from an AllConfigs bundle. That bundle's rConfigs values arrive as strings and
 * are parsed into numbers, decoded from JSON or kept as text. The texture, worm-type and skin
 * arrays become id-keyed dictionaries, and the spread of each worm-type ratio is reduced to a min
 * and a max at the end. Session and match members such as token or gameKey are plain settable
 * state that this method does not touch. Other classes read the members directly: Firefly takes
 * the world bounds and Item takes itemtypes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

static class ConfigManager
{
    /// <summary>
    /// Taken from configs.wormStarLevels by reference, so this is the same array the configs object
    /// holds.
    /// </summary>
    public static WormStarLevel[] wormStarLevels;
  
    /// <summary>
    /// Chest prices parsed as int from chestNormalCandyPrice_1 and chestNormalCandyPrice_10 (candy)
    /// and from chestAdvDiamondPrice_1 and chestAdvDiamondPrice_10 (diamond).
    /// </summary>
    public static int candyOne;
    public static int candyTen;
    public static int diamondOne;
    public static int diamondTen;
    /// <summary>
    /// Parsed as int from the itemlock_0 and itemlock_1 keys of rConfigs.
    /// </summary>
    public static int itemlock_0;
    public static int itemlock_1;
 
    public static string token { get; set; }
    public static string nickname { get; set; }
    public static UserModel.User user { get; set; }
    public static MyWormStruct myWormList { get; set; }
    public static MyWorm? myWorm { get; set; }

    public static RegionHostPing[] serverGameRegion { get; set; }

    public static uint gameWormId { get; set; }

    public static ushort gameWormtypeId { get; set; }
    public static string gameMapId { get; set; }
    public static string gameKey { get; set; }
    public static string gameAddr { get; set; }
    public static string gameUdpAddr { get; set; }
    public static int gameTeamId { get; set; }

    /// <summary>
    /// Map sizes for normal and moba worlds, parsed as uint; Firefly steers to stay within the
    /// normal-world size.
    /// </summary>
    public static uint worldWidthNormal { get; set; }
    public static uint worldHeightNormal { get; set; }
    public static uint worldWidthMoba { get; set; }
    public static uint worldHeightMoba { get; set; }

 
    public static ushort intervalTime { get; set; }

    public static long delayTime { get; set; }
    public static int ping { get; set; }
    public static int pingMin { get; set; }

    public static bool isOnline { get; set; }
    public static bool isFarm { get; set; }


    /// <summary>
    /// Parsed from the visionBase and visionMax keys.
    /// </summary>
    public static ushort initialVision { get; set; }
    public static ushort maxVision { get; set; }

    public static uint timingTime { get; set; }
    public static uint timingPrice { get; set; }

    public static GameMode gameMode { get; set; }
    public static Dictionary<int, Wormtype> wormtypes { get; set; }
    public static Wormrace[] wormraces { get; set; }
    public static Itemtype[] itemtypes { get; set; }
    public static Dictionary<byte, WormTexture> wormTextureMap { get; set; }

    public static InAppPurchase[] inAppPurchases { get; set; }
    public static Dictionary<int, Skin> skins { get; set; }

    public static Color[] BaseColor { get; set; }
    public static ushort SpeedBase { get; set; }
    public static ushort SpeedMax { get; set; }
    public static float RushSpeed { get; set; }
    public static int RushTweenTime { get; set; }
    public static ushort NodeMax { get; set; }

    /// <summary>
    /// Decoded from JSON string arrays held in rConfigs.
    /// </summary>
    public static string[] serverGate { get; set; }
    public static string[] serverGameIp { get; set; }

    public static string forcedUpdateVersionIOS { get; set; }
    public static string forcedUpdateVersionAndroid { get; set; }

    public static string updateUrlIOS { get; set; }
    public static string updateUrlAndroid { get; set; }

    public static GameStatus gameStatus { get; set; }
    
    /// <summary>
    /// These string settings are kept exactly as received, with no parsing.
    /// </summary>
    public static string refreshTimeShopDiamondPrice { get; set; }

    public static float fireflyRushSpeed { get; set; }
    public static ushort fireflySpeed { get; set; }
    public static float fireflyTurnSpeed { get; set; }

    public static Mission[] missions { get; set; }
    public static Resourcetypes[] resourcetypes { get; set; }

    public static Commodities[] commodities { get; set; }
    public static string androidVersionFileName { get; set; }
    public static string iOSVersionFileName { get; set; }
    public static string assetBundlePath { get; set; }


    public static string realnameCheckLevel { get; set; }
    public static string mobaEnable { get; set; }
    public static string userAgreementUrl { get; set; }

    public static string inviterBonus { get; set; }
    
    /// <summary>
    /// Filled from the inviteeBonus key.
    /// </summary>
    public static string inviteeNonus { get; set; }

    public static string inviterBonusLimit { get; set; }
    

    public static string allConfigVersion { get; set; }

    public static string currentEnvriment { get; set; }

    /// <summary>
    /// Must run before anything reads these members; Item.InitParam, for one, reads
    /// itemtypes.Length and fails while it is null. Each Parse throws on a missing or malformed
    /// value, which stops the method part way and leaves every later member unset.
    /// </summary>
    public static void SetByAllConfigs(AllConfigs configs)
    {

 

        //rConfigs
        worldWidthNormal = uint.Parse(configs.rConfigs.worldWidthNormal);
        worldHeightNormal = uint.Parse(configs.rConfigs.worldHeightNormal);
        worldWidthMoba = uint.Parse(configs.rConfigs.worldWidthMoba);
        worldHeightMoba = uint.Parse(configs.rConfigs.worldHeightMoba);

        // Floats use the invariant culture, so a value like "1.5" parses the same on devices whose
        // locale writes a comma decimal separator.
        fireflyRushSpeed = float.Parse(configs.rConfigs.fireflyRushSpeed, CultureInfo.InvariantCulture);
        fireflySpeed = ushort.Parse(configs.rConfigs.fireflySpeed);
        fireflyTurnSpeed = float.Parse(configs.rConfigs.fireflyTurnSpeed, CultureInfo.InvariantCulture);

        intervalTime = ushort.Parse(configs.rConfigs.intervalTime);
        SpeedBase = ushort.Parse(configs.rConfigs.speedBase);
        SpeedMax = ushort.Parse(configs.rConfigs.speedMax);
        RushSpeed = float.Parse(configs.rConfigs.rushSpeed, CultureInfo.InvariantCulture);
        RushTweenTime = int.Parse(configs.rConfigs.rushTweenTime);

        // Size and node-count ratios, stored in properties declared below this method.
        NodegapR = float.Parse(configs.rConfigs.nodegapR, CultureInfo.InvariantCulture);
        WidthR1 = ushort.Parse(configs.rConfigs.widthR1);
        WidthR2 = float.Parse(configs.rConfigs.widthR2, CultureInfo.InvariantCulture);
        NodesR1 = float.Parse(configs.rConfigs.nodesR1, CultureInfo.InvariantCulture);
        NodesR2 = ushort.Parse(configs.rConfigs.nodesR2);
        NodesR3 = float.Parse(configs.rConfigs.nodesR3, CultureInfo.InvariantCulture);
        NodeMax = ushort.Parse(configs.rConfigs.nodeMax);
       


        refreshTimeShopDiamondPrice = configs.rConfigs.refreshTimeShopDiamondPrice;
        wormStarLevels = configs.wormStarLevels;



        initialVision = ushort.Parse(configs.rConfigs.visionBase);
        maxVision = ushort.Parse(configs.rConfigs.visionMax);
        // The r_userLevel key lands in userLevelR.
        userLevelR = float.Parse(configs.rConfigs.r_userLevel, CultureInfo.InvariantCulture);


        timingTime =  uint.Parse(configs.rConfigs.timingTime);
        timingPrice = uint.Parse(configs.rConfigs.timingPrice);



        forcedUpdateVersionIOS = configs.rConfigs.forcedUpdateVersionIOS;
        forcedUpdateVersionAndroid = configs.rConfigs.forcedUpdateVersionAndroid;
        androidVersionFileName = configs.rConfigs.androidVersionFileName;
        userAgreementUrl = configs.rConfigs.userAgreementUrl;
        allConfigVersion = configs.rConfigs.allConfigVersion;





        iOSVersionFileName = configs.rConfigs.iOSVersionFileName;

        realnameCheckLevel = configs.rConfigs.realnameCheckLevel;
        candyOne = int.Parse(configs.rConfigs.chestNormalCandyPrice_1);
        itemlock_0 = int.Parse(configs.rConfigs.itemlock_0);
        itemlock_1 = int.Parse(configs.rConfigs.itemlock_1);
        candyTen = int.Parse(configs.rConfigs.chestNormalCandyPrice_10);
        diamondOne = int.Parse(configs.rConfigs.chestAdvDiamondPrice_1);
        diamondTen = int.Parse(configs.rConfigs.chestAdvDiamondPrice_10);
        assetBundlePath = configs.rConfigs.assetBundlePath;

        updateUrlIOS = configs.rConfigs.updateUrlIOS;
        updateUrlAndroid = configs.rConfigs.updateUrlAndroid;

        inviteeNonus = configs.rConfigs.inviteeBonus;
        inviterBonus = configs.rConfigs.inviterBonus;
        inviterBonusLimit = configs.rConfigs.inviterBonusLimit;
        //json
        serverGate = JSON.Parse<string[]>(configs.rConfigs.serverGate);
        serverGameIp = JSON.Parse<string[]>(configs.rConfigs.serverGameIp);

        serverGameRegion = JSON.Parse<RegionHostPing[]>(configs.rConfigs.serverGameRegion);


        missions = configs.missions;
        resourcetypes = configs.resourcetypes;

        commodities = configs.commodities;
        mobaEnable = configs.rConfigs.mobaEnable;
        //arrary -> dictionary

        if (wormTextureMap == null)
        {
            // Built only while no map exists, so a second call to this method keeps the first
            // textures. Dictionary.Add throws if two textures share an id.
            wormTextureMap = new Dictionary<byte, WormTexture>();
            for (int i = 0, ii = configs.wormTextures.Length; i < ii; i++)
            {
                wormTextureMap.Add(configs.wormTextures[i].id, configs.wormTextures[i]);
            }
        }

        if (wormtypes == null)
        {
            // Built under the same first-call-only rule. The min/max pass below reads this
            // dictionary, so on a later call it still reflects the first worm types.
            wormtypes = new Dictionary<int, Wormtype>();
            for (int i = 0, ii = configs.wormtypes.Length; i < ii; i++)
            {
                wormtypes.Add(configs.wormtypes[i].id, configs.wormtypes[i]);
            }
        }
        if (skins == null)
        {
            skins = new Dictionary<int, Skin>();

            for (int i = 0, ii = configs.skins.Length; i < ii; i++)
            {
                // A skin whose tail starts with 0 gets an empty tail instead. Because the check
                // reads tail[0], each skin needs a tail with at least one entry. The change is
                // made on the skin object that is then stored.
                if (configs.skins[i].content.tail[0] == 0)
                {
                    configs.skins[i].content.tail = new int[] { };
                }
                skins.Add(configs.skins[i].id, configs.skins[i]);
            }
        }

        wormraces = configs.wormraces;

        itemtypes = configs.itemtypes;
        inAppPurchases = configs.inAppPurchases;


        // Seeds for the min/max fold: each max starts at 0 and each min at 99999. With no worm
        // types they stay at these seeds, and ratios outside 0..99999 do not move them. For
        // example, r_speed values 0.8 and 1.2 give r_speedMin 0.8 and r_speedMax 1.2.
        r_speedMax = 0;
        r_speedMin = 99999;
        r_magnetMax = 0;
        r_magnetMin = 99999;
        r_lengthMax = 0;
        r_lengthMin = 99999;
        r_collisionMax = 0;
        r_collisionMin = 99999;


        foreach (var wormType in wormtypes.Values)
        {
            r_speedMax = Math.Max(r_speedMax, wormType.r_speed);
            r_speedMin = Math.Min(r_speedMin, wormType.r_speed);
            r_magnetMax = Math.Max(r_magnetMax, wormType.r_magnet);
            r_magnetMin = Math.Min(r_magnetMin, wormType.r_magnet);
            r_lengthMax = Math.Max(r_lengthMax, wormType.r_length);
            r_lengthMin = Math.Min(r_lengthMin, wormType.r_length);
            r_collisionMax = Math.Max(r_collisionMax, wormType.r_collision);
            r_collisionMin = Math.Min(r_collisionMin, wormType.r_collision);
        }



    }

    /// <summary>
    /// Range of each worm-type ratio across the loaded worm types, computed at the end of
    /// SetByAllConfigs.
    /// </summary>
    public static float r_speedMax { get; set; }
    public static float r_speedMin { get; set; }
    public static float r_magnetMax { get; set; }
    public static float r_magnetMin { get; set; }
    public static float r_lengthMax { get; set; }
    public static float r_lengthMin { get; set; }
    public static float r_collisionMax { get; set; }
    public static float r_collisionMin { get; set; }
    /// <summary>
    /// Ratio settings parsed from the nodegapR, widthR1, widthR2, nodesR1, nodesR2 and nodesR3
    /// keys; userLevelR comes from r_userLevel.
    /// </summary>
    public static float NodegapR { get; set; }
    public static ushort WidthR1 { get; set; }
    public static float WidthR2 { get; set; }
    public static float NodesR1 { get; set; }
    public static ushort NodesR2 { get; set; }
    public static float NodesR3 { get; set; }
    public static float userLevelR { get; set; }
}
