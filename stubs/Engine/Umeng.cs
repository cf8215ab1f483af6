// Stands in for the UMeng SDK: analytics (Umeng.Analytics, Umeng.GA) only log what they are told; share (Social,
// Platform) has no platform here, so it answers its delegate with a failure code.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Debug.Log("UMeng start, channel " + channelId); }
        public static void Event(string eventId) { Debug.Log("UMeng event " + eventId); }
    }

    public static class GA
    {
        public enum PaySource { Paypal, Source10, 支付宝 }

        public static void StartLevel(string level) { Debug.Log("UMeng level start " + level); }
        public static void ProfileSignIn(string userId) { Debug.Log("UMeng sign-in " + userId); }
        public static void SetUserLevel(int level) { Debug.Log("UMeng user level " + level); }
        public static void Buy(string item, int amount, double price) { Debug.Log("UMeng buy " + item + " x" + amount + " at " + price); }
        public static void Pay(double cash, PaySource source, double coin) { Debug.Log("UMeng pay " + cash + " by " + source + " for " + coin); }
    }
}

public enum Platform { QQ, QZONE, SINA, WEIXIN, WEIXIN_CIRCLE }

public static class Social
{
    public delegate void ShareDelegate(Platform platform, int stCode, string errorMsg);
    public delegate void AuthDelegate(Platform platform, int stCode, Dictionary<string, string> message);

    // The code a share gets back when no platform app can take it (200 would be success).
    public const int NoPlatform = -1;

    public static void OpenShareWithImagePath(Platform[] platforms, string text, string imagePath, string title, string targetUrl, int shareType, ShareDelegate callback)
    {
        if (callback != null) callback(platforms.Length > 0 ? platforms[0] : Platform.QQ, NoPlatform, "no share platform on this device");
    }
}
