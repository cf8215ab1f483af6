// Stands in for the payment side of the Android bridge (WeChat Pay, Alipay, Google in-app): no payment can happen here,
// so a payment call is answered unpaid. The engine's AndroidJavaObject.Call/CallStatic hand every call to Answer.
using UnityEngine;

public static class Billing
{
    // Only a test may set this, to see the paid path.
    public static bool Paid;

    // "weChatPay"/"AliPay" are answered on the next frame, as the native side would, by UpdateConfig.WeChatPay/AliPay
    // with "yes" only when Paid. "inAppBuy" (Google) has no answer in the code, so none is sent; other calls are no payment.
    public static void Answer(string method)
    {
        if (method != "weChatPay" && method != "AliPay") return;
        string callback = method == "weChatPay" ? "WeChatPay" : "AliPay", result = Paid ? "yes" : "no";
        Engine.Post(() =>
        {
            foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
                if (mb.GetType().Name == "UpdateConfig") { mb.SendMessage(callback, result); return; }
            Debug.LogWarning("No UpdateConfig to take the " + method + " answer");
        });
    }
}
