/*
 * Holds configuration values, every one stored as a string, so numeric, boolean and version
 * settings must be parsed by the reader before use. The fields cover worm movement and growth
 * tuning, world sizes per mode, server addresses, update and version settings, invite rewards and
 * shop prices. The struct itself converts, checks and defaults nothing, so a field that is never
 * set stays null.
 */
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;

public struct Rconfigs {
	public string userAgreementUrl;
    public string fireflyRushSpeed;
	public string fireflySpeed;
	public string fireflyTurnSpeed;
	public string intervalTime;
	public string nodegapR;
    public string nodesR1;
    public string nodesR2;
    public string nodesR3;
    public string nodeMax;
    public string wormsMin;
    public string r_collision;
    public string r_length;
    public string r_magnet;
    public string r_speed;
	public string r_userLevel;
	public string r_wormLevel;
    public string resVersion;
    public string rushSpeed;
    public string rushTweenTime;
    public string speedBase;
    public string speedMax;
	public string timingPrice;
    public string timingTime;
    public string visionBase;
    public string visionMax;
	public string forcedUpdateVersionIOS; 
	public string forcedUpdateVersionAndroid; 
	public string widthR1;
	public string widthR2;

    /// <summary>
    /// Two width and height pairs, one for normal and one for moba, so code must choose the pair
    /// that matches the game mode.
    /// </summary>
    public string worldHeightNormal;
    public string worldWidthNormal;
    public string worldHeightMoba; 
    public string worldWidthMoba; 
    public string serverGate; 
    public string serverGameIp;    
    
    public string serverGameRegion;
    public string mobaEnable;
    public string allConfigVersion;

    /// <summary>
    /// Version file names and update URLs come in iOS and Android pairs and are picked by platform.
    /// </summary>
    public string androidVersionFileName;
    public string iOSVersionFileName; 
    public string updateUrlIOS;
    public string updateUrlAndroid;
    public string assetBundlePath;            //asset bundle资源地址
    public string realnameCheckLevel;         //实名验证开始的等级

    public string inviterBonus;               //邀请者请求后，赠送邀请者的糖果
    public string inviteeBonus;               //赠送被邀请者的糖果
    public string itemlock_0;             //注册奖励,注册成功时解锁{"itemtype_id":2, "lasttime":86400}以外的无限期虫虫和{"itemtype_id":3, "lasttime":86400}以外的皮肤
    public string itemlock_1;             //邀请奖励
    public string inviterBonusLimit;          //邀请奖励的人数上限,使用此配置来决定以下3个货币值的设置,
    public string chestAdvDiamondPrice_1;     //low classic类型宝箱单次售价，单位钻石，读取服务器端item_classes表中id为3的项的price字段
    /// <summary>
    /// Pairs with the _1 field above; both are strings and need parsing before any price
    /// comparison.
    /// </summary>
    public string chestAdvDiamondPrice_10;
    public string chestNormalCandyPrice_1;    //high,clinic宝箱单次售价，单位糖果，读取服务器端item_classes表中id为1,2的项的price字段
    public string chestNormalCandyPrice_10;
    public string refreshTimeShopDiamondPrice;   //道具商店刷新时间间隔
}
