/*
 * Stand-in for the phone (Java) side of the ASC SDK: its ad, login and payment services. It answers
 * the calls that Ad.ASCSDKInterface makes through the Android bridge the way the phone SDK does,
 * by messages to the "(ascsdk_callback)" object, which arrive on a later frame. Payments always come
 * back unpaid; the other calls log what they were given.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using com.unity3d.player;
using UnityEngine;

namespace com.asc.sdk
{
    public static class ASCSDK
    {
        const string Receiver = "(ascsdk_callback)";

        static void Answer(string method, object data)
        {
            UnityPlayer.UnitySendMessage(Receiver, method, data == null ? "" : JsonSerializer.Serialize(data));
        }

        static void Log(string what) { Debug.Log("[ASCSDK] " + what); }

        public static void init() { Log("init"); Answer("OnInitSuc", null); }

        public static void login()
        {
            Log("login");
            Answer("OnLoginSuc", new Dictionary<string, object>
            {
                { "isSuc", true }, { "isSwitchAccount", false }, { "userID", "1" }, { "sdkUserID", "1" },
                { "username", "player" }, { "sdkUsername", "player" }, { "token", Guid.NewGuid().ToString("N") },
            });
        }

        public static void pay(string payParams)
        {
            Log("pay " + payParams);
            string productId = JsonDocument.Parse(payParams).RootElement.GetProperty("productId").GetString();
            Answer("OnPaySuc", new Dictionary<string, object> { { "payResult", 1 }, { "productId", productId } });
        }

        public static void showVideo() { Log("showVideo"); Answer("OnPlayVideoSuc", new Dictionary<string, object> { { "videoResult", 1 } }); }
        public static bool getIntersFlag() { return true; }
        public static bool getVideoFlag() { return true; }
        public static bool getRateFlag() { return true; }

        public static void exchangeGift(string giftType)
        {
            Log("exchangeGift " + giftType);
            Answer("OnGetGiftInfo", new Dictionary<string, object> { { "propNumber", 0 }, { "msg", "no gift for type " + giftType } });
        }

        public static void showInters(string level) { Log("showInters " + level); }
        public static void showBanner() { Log("showBanner"); }
        public static void hideBanner() { Log("hideBanner"); }
        public static void evaluation() { Log("evaluation"); }
        public static void share(string shareParams) { Log("share " + shareParams); }
        public static void submitGameData(string gameData) { Log("submitGameData " + gameData); }
        public static void exit() { Log("exit"); }
        public static void nativeLog(string text) { Log("nativeLog " + text); }
    }
}
