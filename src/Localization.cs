/*
 * Provides localized UI text through one abstract base class with a language-specific subclass for
 * each language. Two instances are created once at type initialization, one Localization_CN and
 * one Localization_EN. The static language string decides which of them Instance returns. Callers
 * read every text as Localization.Instance.SomeProperty, so changing language affects every later
 * read without rebuilding anything.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Localization {
    #region STRING
    /// <summary>
    /// Seeded once from PlayerPrefsMgr.Language when the type initializes. After that it is a plain
    /// static field, so writing PlayerPrefsMgr.Language alone does not change Instance.
    /// LanguageController therefore sets both.
    /// </summary>
    public static string language = PlayerPrefsMgr.Language;

    /// <summary>
    /// Both instances are created eagerly at type initialization and shared by all readers, so a
    /// subclass must not rely on per-call state.
    /// </summary>
    private static Localization instance_CN = new Localization_CN();//中文
    private static Localization instance_EN = new Localization_EN();//英文
    /// <summary>
    /// Resolves the current language on every access instead of caching the choice. Only the exact
    /// strings "Chinese" and "English" are recognized. Any other value, including null or "chinese"
    /// in lower case, falls to the default and returns the English instance.
    /// </summary>
    public static Localization Instance
    {
        get
        {
            switch (language)
            {
                case "Chinese":
                    return instance_CN;
                case "English":
                    return instance_EN;
                default:
                    return instance_EN;
            }

        }
    }

    private string feedBack;
    private string backPack;
    private string sell;
    private string shop;
    private string getSucess;
    private string getFail;
    private string netBreak;
    private string changeSuccess;
    private string changeFail;
    private string nameNotNull;
    private string nameLength;
    private string nameOccupation;
    private string feedBackNotNull;
    private string submitSuccess;
    private string submitFail;
    private string signSuccess;
    private string signFail;
    private string alreadySign;
    private string connectFail;
    private string exchangeSuccess;
    private string exchangeFail;
    private string callFail;
    private string buyFail;
    private string buySuccess;
    private string payFail;
    private string sellFail;
    private string sellSuccess;
    private string emailAlreadyDelete;
    private string emailDeleteFail;

    private string iosOrderCreateFail;
    private string iosDontSupportPay;
    private string iosOrderDontPass;
    private string iosBuyHaveWrong;

    private string personInfomation;
    private string currentEmpirical;
    private string wormNums;
    private string endlessBestScore;
    private string endlessMostKill;
    private string sjChampionTimes;
    private string arenaWinTimes;
    private string cancle;
    private string confirm;
    private string inputNickname;
    private string thisMonthSign;
    private string btnTextGet;
    private string changeNickname;
    private string changeAvatar;
    private string buy;
    private string close;
    private string nowUse;
    private string loadSetting;
    private string goUpdate;
    private string userRegister;
    private string submitRegister;
    private string inputEmail;
    private string inputPassword;
    private string inputPasswordAgain;
    private string realNameInfo;
    private string realName;
    private string idCard;
    private string submit;
    private string userLogin;
    private string forgetPW;
    private string findPassword;
    private string forgetEmail;
    private string shareRecomm;
    private string makeTeam;
    private string realNameAC;
    private string outLogin;
    private string visitorCode;
    /// <summary>
    /// Each UI text is a get-only abstract property, so a new language subclass must override every
    /// one of them to compile. Callers always read them through Instance, for example
    /// Localization.Instance.Buy.
    /// </summary>
    public abstract string FeedBack
    {
        get;
    }
    public abstract string BackPack
    {
        get;
    }
    public abstract string Sell
    {
        get;
    }
    public abstract string Shop
    {
        get;
    }
    public abstract string GetSucess
    {
        get;
    }
    public abstract string GetFail
    {
        get;
    }
    public abstract string NetBreak
    {
        get;
    }
    public abstract string ChangeSuccess
    {
        get;
    }
    public abstract string ChangeFail
    {
        get;
    }
    public abstract string NameNotNull
    {
        get;
    }
    public abstract string NameLength
    {
        get;
    }
    public abstract string NameOccupation
    {
        get;
    }
    public abstract string FeedBackNotNull
    {
        get;
    }
    public abstract string SubmitSuccess
    {
        get;
    }
    public abstract string SubmitFail
    {
        get;
    }
    public abstract string SignSuccess
    {
        get;
    }
    public abstract string SignFail
    {
        get;
    }
    public abstract string AlreadySign
    {
        get;
    }
    public abstract string ConnectFail
    {
        get;
    }
    public abstract string ExchangeSuccess
    {
        get;
    }
    public abstract string ExchangeFail
    {
        get;
    }
    public abstract string CallFail
    {
        get;
    }
    public abstract string BuyFail
    {
        get;
    }
    public abstract string BuySuccess
    {
        get;
    }
    public abstract string PayFail
    {
        get;
    }

    public abstract string SellFail
    {
        get;
    }
    public abstract string SellSuccess
    {
        get;
    }
    public abstract string EmailAlreadyDelete
    {
        get;
    }

    public abstract string EmailDeleteFail
    {
        get;
    }

    /// <summary>
    /// The four Ios texts are grouped together, apart from the general buy and pay messages above
    /// them.
    /// </summary>
    public abstract string IosOrderCreateFail
    {
        get;
    }
    public abstract string IosDontSupportPay
    {
        get;
    }
    public abstract string IosOrderDontPass
    {
        get;
    }
    public abstract string IosBuyHaveWrong
    {
        get;
    }

    public abstract string PersonInfomation
    {
        get;
    }
    public abstract string CurrentEmpirical
    {
        get;
    }
    public abstract string WormNums
    {
        get;
    }
    public abstract string EndlessBestScore
    {
        get;
    }
    public abstract string EndlessMostKill
    {
        get;
    }
    public abstract string SjChampionTimes
    {
        get;
    }
    public abstract string ArenaWinTimes
    {
        get;
    }
    public abstract string Cancle
    {
        get;
    }
    public abstract string Confirm
    {
        get;
    }
    public abstract string InputNickname
    {
        get;
    }
    public abstract string ThisMonthSign
    {
        get;
    }
    public abstract string BtnTextGet
    {
        get;
    }
    public abstract string ChangeNickname
    {
        get;
    }
    public abstract string ChangeAvatar
    {
        get;
    }

    public abstract string Buy
    {
        get;
    }
    public abstract string Close
    {
        get;
    }
    public abstract string NowUse
    {
        get;
    }
    public abstract string LoadSetting
    {
        get;
    }

    public abstract string GoUpdate
    {
        get;
    }

    public abstract string UserRegister
    {
        get;
    }

    public abstract string SubmitRegister
    {
        get;
    }
    public abstract string InputEmail
    {
        get;
    }
    public abstract string InputPassword
    {
        get;
    }
    public abstract string InputPasswordAgain
    {
        get;
    }
    public abstract string RealNameInfo
    {
        get;
    }
    public abstract string RealName
    {
        get;
    }
    public abstract string IDCard
    {
        get;
    }
    public abstract string Submit
    {
        get;
    }
    public abstract string UserLogin
    {
        get;
    }
    public abstract string ForgetPW
    {
        get;
    }
    public abstract string FindPassword
    {
        get;
    }
    public abstract string ForgetEmail
    {
        get;
    }
    public abstract string ShareRecomm
    {
        get;
    }
    public abstract string MakeTeam
    {
        get;
    }
    public abstract string RealNameAC
    {
        get;
    }
    public abstract string OutLogin
    {
        get;
    }
    public abstract string VisitorCode
    {
        get;
    }

    /// <summary>
    /// Turns an error code string into display text. Each subclass decides which codes it knows and
    /// what to return for the rest.
    /// </summary>
    public abstract string ErrorMessage(string errorCode);

    #endregion
    #region Map
    private static Dictionary<string, int> mq;
    #endregion
}
