/*
 * Supplies the Chinese texts for Localization. Every abstract property is overridden to return a
 * private string field initialized inline. ErrorMessage maps known error codes to fixed text and
 * falls back to a generic form for any other code. Localization creates one shared instance at
 * type initialization and returns it from Instance whenever language is "Chinese". The texts never
 * change at run time, so every read returns the same string.
 */
using System.Collections.Generic;
using UnityEngine;

public class Localization_CN : Localization
{

    #region STRING
    private static Dictionary<string, int> mr;
    /// <summary>
    /// These fields use the same names as private fields in Localization, but they are declared in
    /// this class, and the overrides below return these copies.
    /// </summary>
    private string feedBack = "请留下您的宝贵意见";
    private string backPack = "背包";
    private string sell = "出售";
    private string shop = "商店";
    private string getSucess = "领取成功！";
    private string getFail = "领取失败！";
    private string sellSuccess = "出售成功！";
    private string sellFail = "出售失败！";
    /// <summary>
    /// Connection-loss and request-failure messages shown after network operations.
    /// </summary>
    private string netBreak = "网络已断开！";
    private string changeSuccess = "修改成功！";
    private string changeFail = "修改失败！";
    /// <summary>
    /// Nickname validation messages. The length range stated in nameLength is only display text and
    /// is not checked anywhere in this class.
    /// </summary>
    private string nameNotNull = "昵称不能为空！";
    private string nameLength = "昵称为1-8个字！";
    private string nameOccupation = "该昵称已被占用！";
    private string feedBackNotNull = "反馈内容不能为空！";
    private string submitSuccess = "提交成功！";
    private string submitFail = "提交失败！";
    private string signSuccess = "签到成功！";
    private string signFail = "签到失败！";
    private string alreadySign = "已经签过到了！";
    private string connectFail = "连接失败！";
    private string exchangeSuccess = "兑换成功！";
    private string exchangeFail = "兑换失败！";
    private string callFail = "召唤失败！";
    private string buyFail = "购买失败！";
    private string buySuccess = "购买成功！";
    private string payFail = "支付失败！";
    /// <summary>
    /// Mail deletion has two separate messages, one for a failed delete and one for an item that
    /// was already deleted.
    /// </summary>
    private string emailDeleteFail = "邮件删除失败！";
    private string emailAlreadyDelete = "邮件已经被删除！";

    /// <summary>
    /// Messages for the stages of an in-app purchase: order creation, device support, order
    /// verification, and an unknown failure.
    /// </summary>
    private string iosOrderCreateFail = "创建订单失败，请重试！";
    private string iosDontSupportPay = "您的设备尚未支持内购，请开启设置!";
    private string iosOrderDontPass = "订单验证不通过，请重试！";
    private string iosBuyHaveWrong = "购买过程中出现未知错误，请重试！";

    /// <summary>
    /// Labels for the personal-info panel, the stat lines shown with a user's counters.
    /// </summary>
    private string personInfomation = "个人信息";
    private string currentEmpirical = "当前经验";
    private string wormNums = "虫虫数量";
    private string endlessBestScore = "无尽模式最好分";
    private string endlessMostKill = "无尽模式最多击杀";
    private string sjChampionTimes = "赏金限时赛冠军次数";
    private string arenaWinTimes = "竞技场获胜局数";
    /// <summary>
    /// The field names cancle and confirm match the Cancle and Confirm properties that return them.
    /// </summary>
    private string cancle = "取消";
    private string confirm = "确定";
    private string thisMonthSign = "本月签到";
    private string btnTextGet = "领取";
    private string inputNickname = "请输入昵称";
    private string changeNickname = "修改昵称";
    private string changeAvatar = "修改头像";
    private string buy = "购买";
    private string close = "关闭";
    private string nowUse = "立刻使用";
    /// <summary>
    /// A progress text that ends in an ellipsis, shown while settings load, next to the prompt to
    /// update to a new version.
    /// </summary>
    private string loadSetting = "正在配置...";
    private string goUpdate = "已经为您准备了新版本，请前往更新~";
    /// <summary>
    /// Labels for the account register, login, password recovery and real-name forms.
    /// </summary>
    private string userRegister = "账号注册";
    private string submitRegister = "提交注册";
    private string inputEmail = "请输入邮箱";
    private string inputPassword = "请输入密码";
    private string inputPasswordAgain = "再次输入密码";
    private string realNameInfo = "实名信息";
    private string realName = "真实姓名";
    private string idCard = "身份证号";
    private string submit = "提交";
    private string userLogin = "账号登录";
    private string forgetPW = "忘记密码";
    private string findPassword = "找回密码";
    private string forgetEmail = "请输入注册时填写的邮箱";
    private string shareRecomm = "分享推荐";
    private string makeTeam = "制作团队";
    private string realNameAC = "实名认证";
    private string outLogin = "退出登录";
    private string visitorCode = "邀请码";


    /// <summary>
    /// Each override returns its matching field unchanged. The overrides follow their own order
    /// rather than the declaration order in Localization, which does not matter for overriding.
    /// </summary>
    public override string FeedBack
    {
        get
        {
            return feedBack;
        }
    }
    public override string BackPack
    {
        get
        {
            return backPack;
        }
    }
    public override string Sell
    {
        get
        {
            return sell;
        }
    }
    public override string Shop
    {
        get
        {
            return shop;
        }
    }
    public override string GetSucess
    {
        get
        {
            return getSucess;
        }
    }
    public override string GetFail
    {
        get
        {
            return getFail;
        }
    }

    /// <summary>
    /// The sell messages sit after the get messages here, while in the base class they come after
    /// PayFail.
    /// </summary>
    public override string SellSuccess
    {
        get
        {
            return sellSuccess;
        }
    }
    public override string SellFail
    {
        get
        {
            return sellFail;
        }
    }
    public override string NetBreak
    {
        get
        {
            return netBreak;
        }
    }
    public override string ChangeSuccess
    {
        get
        {
            return changeSuccess;
        }
    }
    public override string ChangeFail
    {
        get
        {
            return changeFail;
        }
    }
    public override string NameNotNull
    {
        get
        {
            return nameNotNull;
        }
    }
    public override string NameLength
    {
        get
        {
            return nameLength;
        }
    }
    public override string NameOccupation
    {
        get
        {
            return nameOccupation;
        }
    }
    public override string FeedBackNotNull
    {
        get
        {
            return feedBackNotNull;
        }
    }
    public override string SubmitSuccess
    {
        get
        {
            return submitSuccess;
        }
    }
    public override string SubmitFail
    {
        get
        {
            return submitFail;
        }
    }
    public override string SignSuccess
    {
        get
        {
            return signSuccess;
        }
    }
    public override string SignFail
    {
        get
        {
            return signFail;
        }
    }
    public override string AlreadySign
    {
        get
        {
            return alreadySign;
        }
    }
    public override string ConnectFail
    {
        get
        {
            return connectFail;
        }
    }
    public override string ExchangeSuccess
    {
        get
        {
            return exchangeSuccess;
        }
    }
    public override string ExchangeFail
    {
        get
        {
            return exchangeFail;
        }
    }
    public override string CallFail
    {
        get
        {
            return callFail;
        }
    }
    public override string BuyFail
    {
        get
        {
            return buyFail;
        }
    }
    public override string BuySuccess
    {
        get
        {
            return buySuccess;
        }
    }
    public override string PayFail
    {
        get
        {
            return payFail;
        }
    }

    /// <summary>
    /// EmailDeleteFail is placed before EmailAlreadyDelete here, the reverse of the base class
    /// order. Each property still returns its own matching field.
    /// </summary>
    public override string EmailDeleteFail
    {
        get
        {
            return emailDeleteFail;
        }
    }
    public override string EmailAlreadyDelete
    {
        get
        {
            return emailAlreadyDelete;
        }
    }

    /// <summary>
    /// Each Ios property returns the matching field declared above.
    /// </summary>
    public override string IosOrderCreateFail
    {
        get
        {
            return iosOrderCreateFail;
        }
    }
    public override string IosDontSupportPay
    {
        get
        {
            return iosDontSupportPay;
        }
    }
    public override string IosOrderDontPass
    {
        get
        {
            return iosOrderDontPass;
        }
    }
    public override string IosBuyHaveWrong
    {
        get
        {
            return iosBuyHaveWrong;
        }
    }

    /// <summary>
    /// The profile panel labels are returned through the properties that follow.
    /// </summary>
    public override string PersonInfomation
    {
        get
        {
            return personInfomation;
        }
    }
    public override string CurrentEmpirical
    {
        get
        {
            return currentEmpirical;
        }
    }
    public override string WormNums
    {
        get
        {
            return wormNums;
        }
    }
    public override string EndlessBestScore
    {
        get
        {
            return endlessBestScore;
        }
    }
    public override string EndlessMostKill
    {
        get
        {
            return endlessMostKill;
        }
    }
    public override string SjChampionTimes
    {
        get
        {
            return sjChampionTimes;
        }
    }
    public override string ArenaWinTimes
    {
        get
        {
            return arenaWinTimes;
        }
    }
    public override string Cancle
    {
        get
        {
            return cancle;
        }
    }
    public override string Confirm
    {
        get
        {
            return confirm;
        }
    }
    public override string ThisMonthSign
    {
        get
        {
            return thisMonthSign;
        }
    }
    public override string BtnTextGet
    {
        get
        {
            return btnTextGet;
        }
    }
    public override string InputNickname
    {
        get
        {
            return inputNickname;
        }
    }
    public override string ChangeNickname
    {
        get
        {
            return changeNickname;
        }
    }
    public override string ChangeAvatar
    {
        get
        {
            return changeAvatar;
        }
    }
    public override string Buy
    {
        get
        {
            return buy;
        }
    }
    public override string Close
    {
        get
        {
            return close;
        }
    }
    public override string NowUse
    {
        get
        {
            return nowUse;
        }
    }
    public override string LoadSetting
    {
        get
        {
            return loadSetting;
        }
    }

    /// <summary>
    /// GoUpdate returns the update prompt text.
    /// </summary>
    public override string GoUpdate
    {
        get
        {
            return goUpdate;
        }
    }

    public override string UserRegister
    {
        get
        {
            return userRegister;
        }
    }

    public override string SubmitRegister
    {
        get
        {
            return submitRegister;
        }
    }
    public override string InputEmail
    {
        get
        {
            return inputEmail;
        }
    }
    public override string InputPassword
    {
        get
        {
            return inputPassword;
        }
    }
    public override string InputPasswordAgain
    {
        get
        {
            return inputPasswordAgain;
        }
    }
    public override string RealNameInfo
    {
        get
        {
            return realNameInfo;
        }
    }
    public override string RealName
    {
        get
        {
            return realName;
        }
    }
    public override string IDCard
    {
        get
        {
            return idCard;
        }
    }
    public override string Submit
    {
        get
        {
            return submit;
        }
    }
    public override string UserLogin
    {
        get
        {
            return userLogin;
        }
    }
    public override string ForgetPW
    {
        get
        {
            return forgetPW;
        }
    }
    public override string FindPassword
    {
        get
        {
            return findPassword;
        }
    }
    public override string ForgetEmail
    {
        get
        {
            return forgetEmail;
        }
    }
    public override string ShareRecomm
    {
        get
        {
            return shareRecomm;
        }
    }
    public override string MakeTeam
    {
        get
        {
            return makeTeam;
        }
    }
    public override string RealNameAC
    {
        get
        {
            return realNameAC;
        }
    }
    public override string OutLogin
    {
        get
        {
            return outLogin;
        }
    }
    /// <summary>
    /// VisitorCode returns the visitorCode field as it stands.
    /// </summary>
    public override string VisitorCode
    {
        get
        {
            return visitorCode;
        }
    }

    /// <summary>
    /// Matches errorCode as an exact string. The code "3001" has its own fixed message. Any other
    /// value, including "", returns a fixed prefix with the code appended, so "42" gives that
    /// prefix followed by "42". Passing null makes the concatenation use an empty string, so the
    /// result is just the prefix.
    /// </summary>
    public override string ErrorMessage(string errorCode)
    {
        switch (errorCode)
        {
            // This is the only code with a dedicated message, so adding more handled codes means
            // adding cases here.
            case "3001": return "无法使用：周围没有敌人";
            // The fallback still shows the raw code, so unmapped codes remain visible to the
            // player.
            default: return "错误：" + errorCode;
        }
    }
    #endregion
    #region Map
    #endregion
}
