/*
 * The game's side of the ASC SDK (ads, login, payment). Each call reaches the phone SDK through the
 * engine's Android bridge; the SDK answers later through ASCSDKCallback, which calls the delegates
 * held here.
 */
using System;
using UnityEngine;

namespace Ad
{
    public class ASCSDKInterface
    {
        private const string SDK_CLASS = "com.asc.sdk.ASCSDK";

        public Action<ASCLoginResult> OnLoginSuc;
        public Action OnLogout;
        public Action<CallBackStatus> OnVideoCallBack;
        public Action<CallBackStatus, int> OnPayCallBack;
        public Action<int, string> getGiftInfo;

        private AndroidJavaClass _sdk;

        public static ASCSDKInterface Instance
        {
            get { return Singleton<ASCSDKInterface>.instance; }
        }

        private AndroidJavaClass Sdk
        {
            get
            {
                if (_sdk == null)
                {
                    _sdk = new AndroidJavaClass(SDK_CLASS);
                }
                return _sdk;
            }
        }

        public void Init()
        {
            ASCSDKCallback.InitCallback();
            Sdk.CallStatic("init");
        }

        public void Login() { Sdk.CallStatic("login"); }
        public void Pay(ASCPayParams data) { Sdk.CallStatic("pay", JsonUtility.ToJson(data)); }
        public void ShowVideo() { Sdk.CallStatic("showVideo"); }
        public void ShowInters(string level) { Sdk.CallStatic("showInters", level); }
        public void ShowBanner() { Sdk.CallStatic("showBanner"); }
        public void HideBanner() { Sdk.CallStatic("hideBanner"); }
        public bool GetIntersFlag() { return Sdk.CallStatic<bool>("getIntersFlag"); }
        public bool GetVideoFlag() { return Sdk.CallStatic<bool>("getVideoFlag"); }
        public bool GetRateFlag() { return Sdk.CallStatic<bool>("getRateFlag"); }
        public void Evaluation() { Sdk.CallStatic("evaluation"); }
        public void Share(ShareParams data) { Sdk.CallStatic("share", JsonUtility.ToJson(data)); }
        public void ExchangeGift(string giftType) { Sdk.CallStatic("exchangeGift", giftType); }
        public void SubmitGameData(ASCExtraGameData data) { Sdk.CallStatic("submitGameData", JsonUtility.ToJson(data)); }
        public void SDKExit() { Sdk.CallStatic("exit"); }
        public void NativeLog(string text) { Sdk.CallStatic("nativeLog", text); }
    }
}
