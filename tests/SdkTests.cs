/*
 * The ad, login and payment SDK: AdsSystem's rules, ASCSDKCallback's answers, and the demo panel.
 */
using System.Collections.Generic;
using System.Linq;
using Ad;
using com.unity3d.player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks the ad, login and payment SDK glue from three sides: calls into AdsSystem and what they
/// log or raise through EventManager, answers sent by UnitySendMessage to the "(ascsdk_callback)"
/// object as the native side would send them, and clicks on the Sdk demo scene's buttons. Outcomes
/// are read mostly from Player.log, which collects every Unity log line. Listen opens the Sdk scene
/// and points the interface's delegates at static fields, which it resets each time so earlier
/// checks leave nothing behind.
/// </summary>
public class SdkTests
{
    static void Answer(string method, string json) { UnityPlayer.UnitySendMessage("(ascsdk_callback)", method, json); }
    /// <summary>
    /// Matches by substring, so a prefix also counts lines with more text after it.
    /// </summary>
    static int Count(string text) { return Player.log.Count(l => l.Contains(text)); }

    [Fact]
    public void AdsSystemStartsTheSdkAndHandsOnItsResults()
    {
        Player.Open(Scenes.Game);
        // Init must be logged when the scene opens, and login only later, after a short wait.
        int init = Player.log.FindIndex(l => l.Contains("[ASCSDK] init"));
        Assert.True(init >= 0);
        AdsSystem ads = AdsSystem.GetInstance();
        Player.Do("wait 0.1");
        Assert.True(Player.log.FindIndex(l => l.Contains("[ASCSDK] login")) > init);

        string pay = null, video = null, callback = null;
        EventManager.Instance.AddEventListener(AdsSystem.PAY_INFO, o => pay = (string)o);
        EventManager.Instance.AddEventListener(AdsSystem.VIDEO_INFO, o => video = (string)o);
        ads.PayHandle();
        ads.ShowVideo(s => callback = s);
        ads.OnBannerClick(true);
        ads.OnBannerClick(false);
        ads.Share("标题", "u", "s", "u", "内容", "u", "i", true, 1, "n", "c");
        ads.Evaluation();
        Player.Do("key Escape");
        // In this run payment reports FAILURE while the video reports SUCCEED, both through the
        // event and through the callback.
        Assert.Equal("FAILURE", pay);
        Assert.Equal("SUCCEED", video);
        Assert.Equal("SUCCEED", callback);
        // OnBannerClick(true) shows the banner and OnBannerClick(false) hides it, once each.
        Assert.Equal(1, Count("[ASCSDK] showBanner"));
        Assert.Equal(1, Count("[ASCSDK] hideBanner"));
        Assert.Equal(1, Count("[ASCSDK] share {\"title\":\"标题\""));
        Assert.Equal(1, Count("[ASCSDK] evaluation"));
        // Escape must lead both to the exit call and to a submitGameData with dataType 5.
        Assert.Equal(1, Count("[ASCSDK] exit"));
        Assert.Equal(1, Count("[ASCSDK] submitGameData {\"dataType\":5"));
    }

    [Fact]
    public void DeathsBringAdsAndRateRequestsByTheirCount()
    {
        Player.Open(Scenes.Game);
        AdsSystem ads = AdsSystem.GetInstance();
        Player.Do("wait 0.1");
        var rates = new List<object>();
        EventManager.Instance.AddEventListener(AdsSystem.EVALUATION, rates.Add);
        for (int i = 1; i <= 11; i++) { ads.GameOver(); }
        // The first eleven deaths show no ad of either kind.
        Assert.Equal(0, Count("[ASCSDK] showInters") + Count("[ASCSDK] showVideo"));
        ads.GameOver();
        // The twelfth death shows the first interstitial.
        Assert.Equal(1, Count("[ASCSDK] showInters 0"));
        ads.GameOver();
        ads.GameOver();
        // Deaths 13 and 14 show nothing new.
        Assert.Equal(1, Count("[ASCSDK] showInters"));
        ads.GameOver();
        // The fifteenth death switches the ad type to video and shows one.
        Assert.Equal(1, Count("Log: switch ads type: Video"));
        Assert.Equal(1, Count("[ASCSDK] showVideo"));
        for (int i = 16; i <= 50; i++) { ads.GameOver(); }
        // Across 50 deaths the rate request is raised three times, each time with true.
        Assert.Equal(new object[] { true, true, true }, rates);
        // Switched at 15, 25, 35, 40 and 45: the rate requests at 20, 30 and 50 take their turn.
        Assert.Equal(5, Count("Log: switch ads type"));
        Assert.Equal(3, Count("[ASCSDK] showInters"));
        Assert.Equal(3, Count("[ASCSDK] showVideo"));
    }

    /// <summary>
    /// Tests do not run in parallel, so these fields are shared between tests and reset by Listen.
    /// </summary>
    static ASCLoginResult login;
    static int logouts;
    static List<CallBackStatus> videos = new List<CallBackStatus>();
    static List<string> pays = new List<string>(), gifts = new List<string>();

    static void Listen()
    {
        Player.Open(Scenes.Sdk);
        Player.Do("wait 0.1");
        login = null;
        logouts = 0;
        videos.Clear(); pays.Clear(); gifts.Clear();
        // Each delegate is replaced, so only the recorders below see the answers.
        ASCSDKInterface sdk = ASCSDKInterface.Instance;
        sdk.OnLoginSuc = r => login = r;
        sdk.OnLogout = () => logouts++;
        sdk.OnVideoCallBack = videos.Add;
        sdk.OnPayCallBack = (s, id) => pays.Add(s + " " + id);
        sdk.getGiftInfo = (n, m) => gifts.Add(n + " " + m);
    }

    [Fact]
    public void SdkResultsReachTheInterfacesDelegates()
    {
        Listen();
        Answer("OnLoginSuc", "{\"isSuc\":true,\"isSwitchAccount\":true,\"userID\":\"u1\",\"sdkUserID\":\"s1\",\"username\":\"n\",\"sdkUsername\":\"sn\",\"token\":\"t1\"}");
        // Both OnSwitchLogin and OnLogout reach OnLogout, which makes two logouts.
        Answer("OnSwitchLogin", "");
        Answer("OnLogout", "");
        Answer("OnPlayVideoSuc", "{\"videoResult\":1}");
        // videoResult 1 maps to SUCCEED, and 2 maps to FAILURE.
        Answer("OnPlayVideoSuc", "{\"videoResult\":2}");
        // payResult 0 with productId 5 arrives as "SUCCEED 5".
        Answer("OnPaySuc", "{\"payResult\":0,\"productId\":5}");
        Answer("OnGetGiftInfo", "{\"propNumber\":3,\"msg\":\"ok\"}");
        // Product info has no delegate here; it is only logged.
        Answer("OnGetProductInfo", "{\"id\":7}");
        Frames.Step();
        Assert.True(login.isSuc && login.isSwitchAccount);
        Assert.Equal(new[] { "u1", "s1", "n", "sn", "t1" }, new[] { login.userID, login.sdkUserID, login.username, login.sdkUsername, login.token });
        Assert.Equal(2, logouts);
        Assert.Equal(new[] { CallBackStatus.SUCCEED, CallBackStatus.FAILURE }, videos);
        Assert.Equal(new[] { "SUCCEED 5" }, pays);
        Assert.Equal(new[] { "3 ok" }, gifts);
        Assert.Equal(1, Count("OnGetProductInfo:{\"id\":7}"));
    }

    [Fact]
    public void SdkResultsFallBackToDefaultsAndDropTextThatDoesNotParse()
    {
        Listen();
        // Empty objects give defaults: isSuc false, token null, video FAILURE, pay FAILURE with id
        // -1, and a gift of 0 with an empty message.
        foreach (string method in new[] { "OnLoginSuc", "OnPlayVideoSuc", "OnPaySuc", "OnGetGiftInfo" }) { Answer(method, "{}"); }
        Frames.Step();
        Assert.False(login.isSuc);
        Assert.Null(login.token);
        Assert.Equal(new[] { CallBackStatus.FAILURE }, videos);
        Assert.Equal(new[] { "FAILURE -1" }, pays);
        Assert.Equal(new[] { "0 " }, gifts);

        login = null;
        // Text that does not parse gives login and gift nothing, while video and pay still get
        // FAILURE answers.
        foreach (string method in new[] { "OnLoginSuc", "OnPlayVideoSuc", "OnPaySuc", "OnGetGiftInfo" }) { Answer(method, "not json"); }
        Frames.Step();
        Assert.Null(login);
        // Exactly one log line reports the parse error for this text.
        Assert.Equal(1, Count("The data parse error.not json"));
        Assert.Equal(new[] { CallBackStatus.FAILURE, CallBackStatus.FAILURE }, videos);
        Assert.Equal(new[] { "FAILURE -1", "FAILURE -1" }, pays);
        Assert.Single(gifts);
    }

    [Fact]
    public void TheDemoPanelsButtonsReachTheSdk()
    {
        Player.Open(Scenes.Sdk);
        Text state = Player.Find("TxtState").GetComponent<Text>();
        Player.Do("wait 0.1");
        // Opening the Sdk scene logs in by itself within a tenth of a second.
        Assert.StartsWith("登录成功(login successfully):", state.text);
        string token = state.text;
        Player.Do("click BtnLogin");
        Player.Do("wait 0.1");
        Assert.StartsWith("登录成功(login successfully):", state.text);
        // Logging in again must give different state text than the first login.
        Assert.NotEqual(token, state.text);

        // All six buttons are clicked in one frame, and then one wait lets their answers arrive.
        foreach (string button in new[] { "BtnPay", "Inters", "ShowVideo", "Share", "Gift bag", "Evaluation" }) { Player.Do("click " + button); }
        Player.Do("wait 0.1");
        // The demo pays for product "1", sent as a string.
        Assert.Equal(1, Count("[ASCSDK] pay {\"productId\":\"1\",\"productName\":\"元宝\""));
        Assert.Equal(1, Count("[ASCSDK] showInters 4"));
        Assert.Equal(1, Count("OnPlayVideoSuc video Result = 1"));
        Assert.Equal(1, Count("[ASCSDK] share {\"title\":\"分享标题\""));
        Assert.Equal(1, Count("propNumber:0"));
        Assert.Equal(1, Count("[ASCSDK] evaluation"));

        Text banner = Player.Find("Banner").GetComponentInChildren<Text>();
        Player.Do("click Banner");
        // The banner starts shown, so the first click hides it and the label then offers to show
        // it.
        Assert.Equal("展示横幅", banner.text);
        Assert.Equal(1, Count("[ASCSDK] hideBanner"));
        Player.Do("click Banner");
        Assert.Equal("隐藏横幅", banner.text);
        Assert.Equal(1, Count("[ASCSDK] showBanner"));

        // The rate flag is asked only after a delay, so nothing is logged before the five-second
        // wait.
        Assert.Equal(0, Count("GetRateFlag"));
        Player.Do("wait 5");
        Assert.Equal(1, Count("GetRateFlag:True"));
        Assert.True(Player.Find("Evaluation") != null);
    }
}
