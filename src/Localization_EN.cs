/*
 * Supplies fixed UI strings as overrides of Localization members. Each property returns a private
 * field set by its initializer, and nothing here reassigns those fields, so every value stays
 * constant for the life of an instance. TextLocalization looks these properties up by name through
 * reflection, so a property name works as a key for any Text whose textName matches it.
 * ErrorMessage maps a server error code string to a message and falls back to a generic format for
 * unknown codes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localization_EN : Localization
{
    /// <summary>
    /// The constructor is empty; the field initializers set every string before it runs.
    /// </summary>
    public Localization_EN()
    {
    }

    /// <summary>
    /// Every entry follows the same pattern of a private field plus a read-only override. A new
    /// string needs both parts, plus an abstract or virtual member in Localization to override.
    /// </summary>
    string feedBack = "请留下您的宝贵意见";
    public override string FeedBack
    {
        get{return feedBack;}
    }

    string backPack = "背包";
    public override string BackPack
    {
        get{return backPack;}
    }

    string sell = "出售";
    public override string Sell
    {
        get{return sell;}
    }

    string shop = "商店";
    public override string Shop
    {
        get{return shop;}
    }

    /// <summary>
    /// GetSucess and GetFail keep their spelling as property names. A Text that looks one up by
    /// textName must use the exact spelling.
    /// </summary>
    string getSucess = "领取成功！";
    public override string GetSucess
    {
        get{return getSucess;}
    }

    string getFail = "领取失败！";
    public override string GetFail
    {
        get{return getFail;}
    }

    /// <summary>
    /// Like every string here, this is returned as is. Callers decide where and when it is shown.
    /// </summary>
    string netBreak = "网络已断开！";
    public override string NetBreak
    {
        get{return netBreak;}
    }

    string changeSuccess = "修改成功！";
    public override string ChangeSuccess
    {
        get{return changeSuccess;}
    }

    string changeFail = "修改失败！";
    public override string ChangeFail
    {
        get{return changeFail;}
    }

    string nameNotNull = "昵称不能为空！";
    public override string NameNotNull
    {
        get{return nameNotNull;}
    }

    /// <summary>
    /// The 1 to 8 range is only text in this message. Nothing in this class enforces it.
    /// </summary>
    string nameLength = "昵称为1-8个字符！";
    public override string NameLength
    {
        get{return nameLength;}
    }

    string nameOccupation = "该昵称已被占用！";
    public override string NameOccupation
    {
        get{return nameOccupation;}
    }

    string feedBackNotNull = "反馈内容不能为空！";
    public override string FeedBackNotNull
    {
        get{return feedBackNotNull;}
    }

    string submitSuccess = "提交成功！";
    public override string SubmitSuccess
    {
        get{return submitSuccess;}
    }

    string submitFail = "提交失败！";
    public override string SubmitFail
    {
        get{return submitFail;}
    }

    /// <summary>
    /// SignSuccess, SignFail and AlreadySign are three separate results, so a caller can tell a
    /// repeat check-in apart from a failure.
    /// </summary>
    string signSuccess = "签到成功！";
    public override string SignSuccess
    {
        get{return signSuccess;}
    }

    string signFail = "签到失败！";
    public override string SignFail
    {
        get{return signFail;}
    }

    string alreadySign = "已经签过到了！";
    public override string AlreadySign
    {
        get{return alreadySign;}
    }

    string connectFail = "连接失败！";
    public override string ConnectFail
    {
        get{return connectFail;}
    }

    string exchangeSuccess = "兑换成功！";
    public override string ExchangeSuccess
    {
        get{return exchangeSuccess;}
    }

    string exchangeFail = "兑换失败！";
    public override string ExchangeFail
    {
        get{return exchangeFail;}
    }

    string callFail = "召唤失败！";
    public override string CallFail
    {
        get{return callFail;}
    }

    string buyFail = "购买失败！";
    public override string BuyFail
    {
        get{return buyFail;}
    }

    string buySuccess = "购买成功！";
    public override string BuySuccess
    {
        get{return buySuccess;}
    }

    string payFail = "支付失败！";
    public override string PayFail
    {
        get{return payFail;}
    }

    string sellSuccess = "出售成功！";
    public override string SellSuccess
    {
        get{return sellSuccess;}
    }

    string sellFail = "出售失败！";
    public override string SellFail
    {
        get{return sellFail;}
    }

    string emailDeleteFail = "邮件删除失败！";
    public override string EmailDeleteFail
    {
        get{return emailDeleteFail;}
    }

    string emailAlreadyDelete = "邮件已经被删除！";
    public override string EmailAlreadyDelete
    {
        get{return emailAlreadyDelete;}
    }

    /// <summary>
    /// The Ios* strings are grouped by their prefix. They differ from the general BuyFail and
    /// PayFail entries only in which property a caller reads.
    /// </summary>
    string iosOrderCreateFail = "创建订单失败，请重试！";
    public override string IosOrderCreateFail
    {
        get{return iosOrderCreateFail;}
    }

    string iosDontSupportPay = "您的设备尚未支持内购，请开启设置!";
    public override string IosDontSupportPay
    {
        get{return iosDontSupportPay;}
    }

    string iosOrderDontPass = "订单验证不通过，请重试！";
    public override string IosOrderDontPass
    {
        get{return iosOrderDontPass;}
    }

    string iosBuyHaveWrong = "购买过程中出现未知错误，请重试！";
    public override string IosBuyHaveWrong
    {
        get{return iosBuyHaveWrong;}
    }

    string personInfomation = "个人信息";
    public override string PersonInfomation
    {
        get{return personInfomation;}
    }

    string currentEmpirical = "当前经验";
    public override string CurrentEmpirical
    {
        get{return currentEmpirical;}
    }

    /// <summary>
    /// This value starts with a tab character, so the label is indented wherever the Text component
    /// renders tabs.
    /// </summary>
    string wormNums = "\t虫虫数量";
    public override string WormNums
    {
        get{return wormNums;}
    }

    string endlessBestScore = "无尽模式最好分";
    public override string EndlessBestScore
    {
        get{return endlessBestScore;}
    }

    string endlessMostKill = "无尽模式最多击杀";
    public override string EndlessMostKill
    {
        get{return endlessMostKill;}
    }

    string sjChampionTimes = "赏金限时赛冠军次数";
    public override string SjChampionTimes
    {
        get{return sjChampionTimes;}
    }

    string arenaWinTimes = "竞技场获胜局数";
    public override string ArenaWinTimes
    {
        get{return arenaWinTimes;}
    }

    /// <summary>
    /// The property is named Cancle. Reflection lookups are exact, so textName must be "Cancle".
    /// </summary>
    string cancle = "取消";
    public override string Cancle
    {
        get{return cancle;}
    }

    string confirm = "确定";
    public override string Confirm
    {
        get{return confirm;}
    }

    string thisMonthSign = "本月签到";
    public override string ThisMonthSign
    {
        get{return thisMonthSign;}
    }

    string btnTextGet = "领取";
    public override string BtnTextGet
    {
        get{return btnTextGet;}
    }

    string inputNickname = "请输入昵称";
    public override string InputNickname
    {
        get{return inputNickname;}
    }

    string changeNickname = "修改昵称";
    public override string ChangeNickname
    {
        get{return changeNickname;}
    }

    string changeAvatar = "修改头像";
    public override string ChangeAvatar
    {
        get{return changeAvatar;}
    }

    string buy = "购买";
    public override string Buy
    {
        get{return buy;}
    }

    string close = "关闭";
    public override string Close
    {
        get{return close;}
    }

    string nowUse = "立刻使用";
    public override string NowUse
    {
        get{return nowUse;}
    }

    /// <summary>
    /// The trailing "..." is part of the string itself and is not added at display time.
    /// </summary>
    string loadSetting = "正在配置...";
    public override string LoadSetting
    {
        get{return loadSetting;}
    }

    string goUpdate = "已经为您准备了新版本，请前往更新~";
    public override string GoUpdate
    {
        get{return goUpdate;}
    }

    string userRegister = "账号注册";
    public override string UserRegister
    {
        get{return userRegister;}
    }

    string submitRegister = "提交注册";
    public override string SubmitRegister
    {
        get{return submitRegister;}
    }

    string inputEmail = "请输入邮箱";
    public override string InputEmail
    {
        get{return inputEmail;}
    }

    string inputPassword = "请输入密码";
    public override string InputPassword
    {
        get{return inputPassword;}
    }

    string inputPasswordAgain = "再次输入密码";
    public override string InputPasswordAgain
    {
        get{return inputPasswordAgain;}
    }

    string realNameInfo = "实名信息";
    public override string RealNameInfo
    {
        get{return realNameInfo;}
    }

    string realName = "真实姓名";
    public override string RealName
    {
        get{return realName;}
    }

    /// <summary>
    /// The field is idCard but the property is IDCard. Type.GetProperty(string) is case-sensitive,
    /// so textName must be "IDCard".
    /// </summary>
    string idCard = "身份证号";
    public override string IDCard
    {
        get{return idCard;}
    }

    string submit = "提交";
    public override string Submit
    {
        get{return submit;}
    }

    string userLogin = "账号登录";
    public override string UserLogin
    {
        get{return userLogin;}
    }

    string forgetPW = "忘记密码";
    public override string ForgetPW
    {
        get{return forgetPW;}
    }

    string findPassword = "找回密码";
    public override string FindPassword
    {
        get{return findPassword;}
    }

    string forgetEmail = "请输入注册时填写的邮箱";
    public override string ForgetEmail
    {
        get{return forgetEmail;}
    }

    string shareRecomm = "分享推荐";
    public override string ShareRecomm
    {
        get{return shareRecomm;}
    }

    string makeTeam = "制作团队";
    public override string MakeTeam
    {
        get{return makeTeam;}
    }

    string realNameAC = "实名认证";
    public override string RealNameAC
    {
        get{return realNameAC;}
    }

    string outLogin = "退出登录";
    public override string OutLogin
    {
        get{return outLogin;}
    }

    /// <summary>
    /// The property name VisitorCode is the lookup key, whatever the displayed text says.
    /// </summary>
    string visitorCode = "邀请码";
    public override string VisitorCode
    {
        get{return visitorCode;}
    }

    /// <summary>
    /// Unlike the properties, this is a method, so TextLocalization cannot reach it by property
    /// name. Callers pass the code as a string, not a number.
    /// </summary>
    public override string ErrorMessage(string errorCode)
    {
        switch (errorCode)
        {
            // Only "3001" has its own message. For example, "3001" returns the fixed text, while
            // "4002" falls through to the formatted line below.
            case "3001":
                return "无法使用：周围没有敌人";
        }
        // The fallback prefixes the raw code, so "4002" yields "Error：4002" with the full-width
        // colon kept as written.
        return string.Format("Error：{0}", errorCode);
    }
}
