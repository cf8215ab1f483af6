using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;

/// <summary>
/// The REST client. Each coroutine sends one request to a NetUrl address (read when the call is
/// made, so a changed BASEURL is followed), with NetUrl.token as the Authorization header, and
/// hands the reply text to its callback. A GET goes through HTTP.Get; the other verbs are sent as
/// a form POST whose real verb travels in the _method field, as HTTP does. GetUser, GetMyWorms and
/// GetMyGoodsMain block until the reply is in.
/// </summary>
public class NetWorkUtils
{
    public delegate void NetworkCompletion(string response);

    /// <summary>
    /// Receives the replies of the calls that take no callback (BuyWorms, UpStarWorm,
    /// iOSTransactionCallback).
    /// </summary>
    public interface NetworkCompletionDelegate
    {
        void FeedTheWormCompletion(string response, int id);
        void BuyWormCompletion(JsonData data, int wormTypeID);
        void ValidReceiptCompletion(JsonData response, string serverTransactionID);
    }

    public enum Type
    {
        Get,
        Post,
        Put,
        Delete
    }

    /// <summary>
    /// Whichever panel set it last receives the delegate replies.
    /// </summary>
    public static NetworkCompletionDelegate networkDelegate;

    private static readonly HttpClient client = new HttpClient();

    /// <summary>
    /// Until a login sets NetUrl.token, the saved token is sent (the auto-login path reads the user
    /// before it sets NetUrl.token).
    /// </summary>
    private static string Token
    {
        get { return NetUrl.token ?? "Bearer " + PlayerPrefsMgr.Token; }
    }

    private static Dictionary<string, string> Headers(Dictionary<string, string> headers = null)
    {
        headers = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
        headers["Authorization"] = Token;
        return headers;
    }

    /// <summary>
    /// fields are name, value pairs: the query of a GET (values URL-encoded here, since HTTP.Get
    /// does not), or the form of the other verbs.
    /// </summary>
    private static WWW Send(Type type, string url, object[] fields)
    {
        if (type == Type.Get)
        {
            Dictionary<string, string> query = fields.Length > 0 ? new Dictionary<string, string>() : null;
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                query[fields[i].ToString()] = Uri.EscapeDataString(Convert.ToString(fields[i + 1]));
            }
            return HTTP.Get(url, query, Headers());
        }
        WWWForm form = new WWWForm();
        for (int i = 0; i + 1 < fields.Length; i += 2)
        {
            form.AddField(fields[i].ToString(), Convert.ToString(fields[i + 1]));
        }
        form.AddField("_method", type.ToString().ToUpper());
        return new WWW(url, form.data, Headers(form.headers));
    }

    private static IEnumerator Request(Type type, string url, NetworkCompletion completion, params object[] fields)
    {
        WWW www = Send(type, url, fields);
        yield return www;
        if (completion != null)
        {
            completion(www.text);
        }
    }

    private static string SendSync(string url)
    {
        HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.TryAddWithoutValidation("Authorization", Token);
        using (HttpResponseMessage response = client.Send(request))
        using (StreamReader reader = new StreamReader(response.Content.ReadAsStream()))
        {
            return reader.ReadToEnd();
        }
    }

    #region 同步请求
    public static UserModel GetUser(int uid)
    {
        return JsonToObject.UserToObject(SendSync(NetUrl.get_user + uid));
    }

    /// <summary>
    /// Also refreshes ConfigManager.myWormList on success, with myWormID mapping each worm type id
    /// to its index in the list, as ResLoader.GetMyWorms builds it.
    /// </summary>
    public static MyWormStruct GetMyWorms()
    {
        MyWormStruct worm = JSON.Parse<MyWormStruct>(SendSync(NetUrl.get_myworms));
        if (worm.code == 200 && worm.worms != null)
        {
            worm.myWormID = new Dictionary<int, int>();
            for (int i = 0; i < worm.worms.Length; i++)
            {
                worm.myWormID[worm.worms[i].wormtype_id] = i;
            }
            ConfigManager.myWormList = worm;
        }
        return worm;
    }

    public static Backpack GetMyGoodsMain()
    {
        return JSON.Parse<Backpack>(SendSync(NetUrl.get_my_goods));
    }
    #endregion

    public static WWW Get(string url, Dictionary<string, string> body)
    {
        return HTTP.Get(url, body, Headers());
    }

    /// <summary>
    /// Fire-and-forget: the body (e.g. "&amp;amount=5") is sent as a form on a background thread,
    /// and the reply is not read.
    /// </summary>
    public void StartThread(string url, string body, Type type)
    {
        string token = Token;
        Thread thread = new Thread(() =>
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(type.ToString().ToUpper()), url);
                request.Headers.TryAddWithoutValidation("Authorization", token);
                if (type != Type.Get)
                {
                    request.Content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded");
                }
                client.Send(request).Dispose();
            }
            catch (Exception e)
            {
                Debug.Log("StartThread " + url + ": " + e.Message);
            }
        });
        thread.IsBackground = true;
        thread.Start();
    }

    #region 账号
    public static IEnumerator GetServiceUrl(string url, NetworkCompletion completion)
    {
        return Request(Type.Get, url, completion);
    }

    public static IEnumerator UserLogin(string email, string password, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.user_login, completion, "email", email, "password", password);
    }

    public static IEnumerator UserRegister(string email, string password, string channel, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.user_register, completion, "email", email, "password", password, "channel", channel);
    }

    /// <summary>
    /// Records that the user accepted the user agreement.
    /// </summary>
    public static IEnumerator ChangeProtocolStatus(NetworkCompletion completion)
    {
        return Request(Type.Put, NetUrl.change_username, completion, "user_agreement", 1);
    }

    public static IEnumerator SendEmail(string email, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.send_email, completion, "email", email);
    }

    public static IEnumerator VerifyCode(string email, string code, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.verify_code, completion, "email", email, "code", code);
    }

    public static IEnumerator ChangePassword(string email, string verifyCodeToken, string password, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.change_password, completion, "email", email, "verifyCodeToken", verifyCodeToken, "password", password);
    }

    public static IEnumerator GetUsers(NetworkCompletion completion, int uid)
    {
        return Request(Type.Get, NetUrl.get_user + uid, completion);
    }

    /// <summary>
    /// Code 200 means the nickname is free.
    /// </summary>
    public static IEnumerator nickNameIsExist(string deviceId, string nickname, NetworkCompletion completion)
    {
        return Request(Type.Get, NetUrl.user_is_exist, completion, "device_id", deviceId, "nickname", nickname);
    }

    public static IEnumerator ChangeName(string nickname, NetworkCompletion completion)
    {
        return Request(Type.Put, NetUrl.change_username, completion, "nickname", nickname);
    }

    public static IEnumerator ChangeAvatar(string avatar, NetworkCompletion completion)
    {
        return Request(Type.Put, NetUrl.change_username, completion, "avatar", avatar);
    }

    public static IEnumerator RealNameAC(string realname, string idCard, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.GetRealName, completion, "realname", realname, "national_id", idCard);
    }

    public static IEnumerator SubmitVisiterCode(string inviteCode, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.submit_invite_code, completion, "invite_code", inviteCode);
    }

    public static IEnumerator SubmitFeedback(string content, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.feedback, completion, "content", content);
    }
    #endregion

    #region 公告、邮件、任务、签到、排行
    public static IEnumerator GetNotice(NetworkCompletion completion)
    {
        return Request(Type.Get, NetUrl.get_notice, completion);
    }

    public static IEnumerator GetUnReadEmailsCount(NetworkCompletion completion)
    {
        return Request(Type.Get, NetUrl.get_emails_unread, completion);
    }

    public static IEnumerator GetEmails(NetworkCompletion completion)
    {
        return Request(Type.Get, NetUrl.get_myemails, completion);
    }

    /// <summary>
    /// type is "read" or "receive". panel, when given, is the mail panel to reload after a claim.
    /// </summary>
    public static IEnumerator ChangeeEmails(int id, string type, GameObject panel)
    {
        return Request(Type.Put, NetUrl.get_myemails + "/" + id, response => ReloadMails(response, panel), "type", type);
    }

    public static IEnumerator DeleteEmails(int id, GameObject panel)
    {
        return Request(Type.Delete, NetUrl.delete_emails + id, response => ReloadMails(response, panel));
    }

    /// <summary>
    /// After a claim or a delete the user (balances) and the mail list are fetched again.
    /// </summary>
    private static void ReloadMails(string response, GameObject panel)
    {
        if (panel == null || (int)JsonMapper.ToObject(response)["code"] != 200)
        {
            return;
        }
        ConfigManager.user = GetUser(PlayerPrefsMgr.Uid).userr;
        GameObject index = GameObject.Find("IndexPanel");
        if (index != null)
        {
            index.GetComponent<NewIndexManager>().SetUserData();
        }
        EmailManager manager = panel.GetComponent<EmailManager>();
        if (manager != null)
        {
            manager.UpdateItems();
        }
    }

    public static IEnumerator GetDoneTask(NetworkCompletion completion)
    {
        return Request(Type.Get, NetUrl.GetDoneTask, completion);
    }

    public static IEnumerator DoTask(int missionId, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.DoTask(PlayerPrefsMgr.Uid, missionId), completion);
    }

    /// <summary>
    /// Marks a tutorial step (a sign such as "firstLogin") as done.
    /// </summary>
    public static IEnumerator DoneGuadiance(string sign, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.DoGuidance, completion, "sign", sign);
    }

    public static IEnumerator SignIn(NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.SignIn, completion);
    }

    public static IEnumerator GetRank(string key, int from, int n, NetworkCompletion completion)
    {
        return Request(Type.Get, NetUrl.rank, completion, "key", key, "from", from, "n", n);
    }

    public static IEnumerator GetBonusPool(NetworkCompletion completion)
    {
        return Request(Type.Get, NetUrl.bonusPool, completion);
    }

    public static IEnumerator Pay(NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.timing_pay, completion);
    }

    /// <summary>
    /// The record of the match that WinOrFail.recordId names.
    /// </summary>
    public static IEnumerator GetGameOver(NetworkCompletion completion)
    {
        return Request(Type.Get, NetUrl.getRecord + WinOrFail.recordId, completion);
    }
    #endregion

    #region 背包、宝箱、商店
    public static IEnumerator GetMyGoods(NetworkCompletion completion)
    {
        return Request(Type.Get, NetUrl.get_my_goods, completion);
    }

    public static IEnumerator SellGoods(int number, string strid, NetworkCompletion completion)
    {
        return Request(Type.Put, NetUrl.sell_goods, completion, "strid", strid, "number", number);
    }

    /// <summary>
    /// number is the count of universal shards to make, ten shards of strid each.
    /// </summary>
    public static IEnumerator CompoundShard(int number, string strid, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.ComoundShard, completion, "strid", strid, "number", number);
    }

    /// <summary>
    /// type is "normal" (candy) or "adv" (diamonds); number is 1 or 10.
    /// </summary>
    public static IEnumerator OpenBox(string type, int number, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.OpenBaoxiang, completion, "type", type, "number", number);
    }

    public static IEnumerator GetShopGoods(NetworkCompletion completion)
    {
        return Request(Type.Get, NetUrl.GetShopGoods, completion);
    }

    public static IEnumerator RefreshGoods(NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.RefreshGoods, completion);
    }

    public static IEnumerator BuyShard(int commodityId, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.BuyShard, completion, "commodity_id", commodityId);
    }

    public static IEnumerator BuyWorms(int wormtypeId)
    {
        return Request(Type.Post, NetUrl.buy_worm, response =>
        {
            if (networkDelegate != null)
            {
                networkDelegate.BuyWormCompletion(JsonMapper.ToObject(response), wormtypeId);
            }
        }, "wormtype_id", wormtypeId);
    }

    /// <summary>
    /// Raises the owned worm wormId by one star.
    /// </summary>
    public static IEnumerator UpStarWorm(int uid, int wormId)
    {
        return Request(Type.Put, NetUrl.sale_worms + wormId, response =>
        {
            if (networkDelegate != null)
            {
                networkDelegate.FeedTheWormCompletion(response, wormId);
            }
        }, "uid", uid);
    }

    public static IEnumerator GetWormsSkin(NetworkCompletion completion)
    {
        return Request(Type.Get, NetUrl.get_worms_skin, completion);
    }

    /// <summary>
    /// type is "diamond" or "shard".
    /// </summary>
    public static IEnumerator BuyWormsSkin(int skinId, string type, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.buy_worm_skin, completion, "skin_id", skinId, "type", type);
    }

    public static IEnumerator SetWormsSkin(int wormId, int skinId, NetworkCompletion completion)
    {
        return Request(Type.Put, NetUrl.set_worm_skin(wormId), completion, "skin_id", skinId);
    }
    #endregion

    #region 支付
    public static IEnumerator CreateWeChatPay(int position, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.create_transaction, completion, "position", position, "channel", "wechat");
    }

    public static IEnumerator CreateAliOrder(int position, NetworkCompletion completion)
    {
        return Request(Type.Post, NetUrl.getalipay_order, completion, "position", position, "channel", "alipay");
    }

    public static IEnumerator iOSTransactionCallback(string serverTransactionID, string receipt)
    {
        return Request(Type.Post, NetUrl.callback_iOS_transaction, response =>
        {
            if (networkDelegate != null)
            {
                networkDelegate.ValidReceiptCompletion(JsonMapper.ToObject(response), serverTransactionID);
            }
        }, "transaction_id", serverTransactionID, "receipt", receipt);
    }
    #endregion
}
