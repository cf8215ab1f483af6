/*
 * Builds the server endpoint URLs the game calls, each as BASEURL followed by a fixed path. Every
 * getter concatenates afresh on each read, so a URL always reflects the current BASEURL and, where
 * it is spliced in, the current PlayerPrefsMgr.Uid. A few endpoints are methods instead, taking a
 * uid or a worm id as an argument. Nothing here sends requests; callers take these strings and
 * perform the HTTP work themselves. Several different names resolve to an identical string.
 */
using UnityEngine;

public class NetUrl : MonoBehaviour {
	
	public static string token;

	/// <summary>
	/// Public, static and not readonly, so reassigning it at runtime redirects every URL read
	/// afterwards.
	/// </summary>
	public static string BASEURL = "http://api.game-server.example/V1/game/apiUrl";

	/** 未登录用户注册接口 */
	public static string device_login
	{
		get{ return BASEURL + "/users/loginByDeviceId"; }
	}
	/** 反馈接口 */
	public static string feedback
	{
		get{ return BASEURL + "/feedbacks"; }
	}
	/** 排名接口 */
	public static string rank
	{ 
		get{ return BASEURL + "/rankings"; }
	}
	/** 获取用户信息 */
	public static string get_user
	{
		// Ends with a slash, unlike most paths here; callers must not add a second one.
		get{ return BASEURL + "/users/"; }
	}
	/** 获取游戏配置信息 */
	public static string get_config
	{
		get{ return BASEURL + "/game/configs"; }
	}
	/** 获取商城道具类表 */
	public static string shop_tools
	{
		get{ return BASEURL + "/itemtypes"; }
	}
	/** 获取商城虫子列表 */
	public static string shop_worm
	{
		get{ return BASEURL + "/wormtypes"; }
	}
	/** 开宝箱 */
	public static string OpenBaoxiang
	{
		// Uid is read on every access, so the path follows whichever uid PlayerPrefsMgr holds at
		// that moment.
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/chest"; }
	}
	/** 合成虫子 */
	public static string ComoundShard
	{
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/universalShard"; }
	}
	/** 购买虫子 */
	public static string buy_worm
	{
		get{ return BASEURL + "/worms"; }
	}
	/** 购买道具 */
	public static string buy_tools
	{
		get{ return BASEURL + "/items"; }
	}
	/** 提交邀请码 */
	public static string submit_invite_code
	{
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/inviteCode"; }
	}
	/** 获取我的虫子列表 */
	public static string get_myworms
	{
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/worms"; }
	}
	/** 出售虫子接口 */
	public static string sale_worms
	{
		get{ return BASEURL + "/worms/"; }
	}
	/** 用户信息接口 */
	public static string get_status
	{
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/status"; }
	}
	/** 获取我的道具  */
	public static string get_mytools
	{
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/items"; }
	}
	/** 修改昵称 */
	public static string change_username
	{
		get{
			// Reading this property logs BASEURL each time, a side effect none of the other
			// getters has.
			print ("--------------baseUrl:"+BASEURL);
			return BASEURL + "/users/"+PlayerPrefsMgr.Uid;
		}
	}
	/** 获取奖池信息 */
	public static string bonusPool
	{
		get{ return BASEURL + "/bonusPool"; }
	}
	/** 获取我的邮件 */
	public static string get_myemails
	{
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/mails"; }
	}
	/** 获取未读邮件数量 */
	public static string get_emails_unread
	{
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/unread"; }
	}
	/** 筛选虫子皮肤列表 */
	public static string get_worms_skin
	{
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/skins"; }
	}
	/** 更改皮肤 */
	public static string set_worm_skin(int id)
	{
		// Keyed by worm id, not the user; for example id 5 gives BASEURL + "/worms/5/skin".
		return BASEURL + "/worms/"+id+"/skin"; 
	}
	/** 购买皮肤 */
	public static string buy_worm_skin
	{
		// Returns the same string as get_worms_skin.
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/skins"; }
	}
	/** 获取我的普通资源（东西） */
	public static string get_my_goods
	{
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/resources"; }
	}
	/** 出售资源（东西） */
	public static string sell_goods
	{
		// Returns the same string as get_my_goods.
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/resources"; }
	}
	/** 开箱子 */
	public static string open_box
	{
		get{ return BASEURL + "/users/"+PlayerPrefsMgr.Uid+"/useResources"; }
	} 
	/** 判断用户名是否存在 */
    public static string userIsExist
    {
        get { return BASEURL + "/users/isExist"; }
    }
    /** 删除邮件 */
    public static string delete_emails
    {
        get{ return BASEURL + "/mails/"; }
    }
	/** 参加定时赛 */
	public static string timing_pay
	{
		get{ return BASEURL + "/timing/join"; }
	}
    /** 创建购物订单 */
	public static string create_transaction
	{
        get{ return BASEURL + "/cashBills"; }
	}
    /** 回调 */
	public static string callback_iOS_transaction
	{
		get{ return BASEURL + "/cashBills/iOSCallBack"; }
	}
    /** 获取支付宝下单数据 */
	public static string getalipay_order
	{
        // Returns the same string as create_transaction.
        get{ return BASEURL + "/cashBills"; }
	}
    /** 获取游戏记录 */
    public static string getRecord
    {
        get { return BASEURL + "/record/"; }
    }
    /** 获取公告 */
    public static string get_notice
    {
        get { return BASEURL + "/notices"; }
    }
    /** 判断用户名是否可用接口 */
    public static string user_is_exist
    {
        // Returns the same string as userIsExist.
        get { return BASEURL + "/users/isExist"; }
    }
    /** 注册接口 */
    public static string user_register
    {
        get { return BASEURL + "/users/"; }
    }
    /** 登录 */
    public static string user_login
    {
        get { return BASEURL + "/users/login"; }
    }
    /** 发送邮箱验证码 */
    public static string send_email
    {
        get { return BASEURL + "/verifyCode/send"; }
    }
    /** 验证验证码是否正确 */
    public static string verify_code
    {
        get { return BASEURL + "/verifyCode/verify"; }
    }
    /** 修改密码 */
    public static string change_password
    {
        get { return BASEURL + "/users/resetPassword"; }
    }

	/** 做成就任务 */
	public static string GetDoneTask
	{
        // The uid appears twice, once as a path segment and again as the uid query parameter.
        get { return BASEURL + "/users/" + PlayerPrefsMgr.Uid + "/missions/completed?uid=" + PlayerPrefsMgr.Uid; }
	}

    /** 发送成就任务 */
    public static string DoTask(int uid, int taskId)
    {
        // Takes the uid explicitly rather than reading PlayerPrefsMgr.Uid; DoTask(7, 3) yields
        // BASEURL + "/users/7/missions/3/complete". Note the final segment "complete", not
        // "completed" as in DoneTask.
        return BASEURL + "/users/" + uid + "/missions/" + taskId + "/complete"; 
    }
	/** 得到实名认证信息 */
	public static string GetRealName
	{
		get { return BASEURL + "/users/" + PlayerPrefsMgr.Uid + "/realNameInfo"; }
	}
    /** 签到接口 */
    public static string SignIn
    {
        get { return BASEURL + "/users/" + PlayerPrefsMgr.Uid + "/signIn"; }
    }

    /** 购买限时商店商品接口 */
    public static string BuyShard
    {
        get { return BASEURL + "/users/" + PlayerPrefsMgr.Uid + "/buyTimeShopCommodity"; }
    }

    /** 获取限时商品列表 */
    public static string GetShopGoods
    {
        get { return BASEURL + "/users/" + PlayerPrefsMgr.Uid + "/timeShop"; }
    }

    public static string DoGuidance
    {
        get { return BASEURL + "/users/" + PlayerPrefsMgr.Uid + "/completClientMission"; }
    }

    /**生存类接口 */
    public static string DoneTask(int uid, int id)
    {
        // Ends in "completed", so DoneTask(7, 3) gives ".../users/7/missions/3/completed",
        // differing from DoTask only by that suffix.
        return BASEURL + "/users/" + uid + "/missions/" + id + "/completed";
    }

    /** 刷新限时兑换商品 */
    public static string RefreshGoods
    {
        get { return BASEURL + "/users/" + PlayerPrefsMgr.Uid + "/timeShopPage"; }
    }
}
