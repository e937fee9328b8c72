/*
 * Demo panel that finds its buttons by GameObject name, wires each to an ASCSDKInterface call and
 * shows login results in the TxtState text. Start assigns the login and logout delegates before
 * calling Init, so results that arrive through ASCSDKCallback after initialisation already reach
 * OnLoginSuc and OnLogout. It then submits game data of type 3 and, five seconds later, asks the
 * SDK whether the rating button should be shown. Gift, ad and payment results also come back later
 * through delegates on the same interface.
 */
using UnityEngine;
using UnityEngine.UI;
using Ad;


public class ClickObject : MonoBehaviour
{

    public int level_index = 3;//激励视频等场景
    Text txtState;
    private Button IntersBtn  ;
    private Button VideoBtn;
    public Button BannerBtn;
    public GameObject Evaluation;
    public bool lg;
    private Text streamerState;
    // Use this for initialization
    void Start()
    {
        // Each Find needs an active object with exactly that name and the component, otherwise
        // Start throws and the buttons after it stay unwired.
        txtState = GameObject.Find("TxtState").GetComponent<Text>();
        Button login = GameObject.Find("BtnLogin").GetComponent<Button>();
        login.onClick.AddListener(() =>
        {
            OnLoginClick();
        });
        Button pay = GameObject.Find("BtnPay").GetComponent<Button>();
        pay.onClick.AddListener(() =>
        {
            OnPayClick();
        });
        Button rate = GameObject.Find("Evaluation").GetComponent<Button>();
        rate.onClick.AddListener(() =>
        {
            OnEvaluationClick();
        });

        IntersBtn = GameObject.Find("Inters").GetComponent<Button>();
        IntersBtn.onClick.AddListener(() =>
        {
            OnIntersClick();
        });

        VideoBtn = GameObject.Find("ShowVideo").GetComponent<Button>();
        VideoBtn.onClick.AddListener(() =>
        {
            OnshowVideo();
        });

        Button share = GameObject.Find("Share").GetComponent<Button>();
        share.onClick.AddListener(() =>
        {
            Share();
        });
        Button giftBag = GameObject.Find("Gift bag").GetComponent<Button>();
        giftBag.onClick.AddListener(() =>
        {
            GiftBagClick();
        });

        BannerBtn.onClick.AddListener(() =>
        {
            OnBannerClick();
        });
        ASCSDKInterface.Instance.OnLoginSuc = OnLoginSuc;
        ASCSDKInterface.Instance.OnLogout = OnLogout;
        ASCSDKInterface.Instance.Init();
        SubmitGameDataAfferent(3);

        // Invoke by method name needs OnGetRate to keep this exact name.
        Invoke("OnGetRate",5);//加入一个5秒的延时
    }
    public void GiftBagClick() 
    {
        ASCSDKInterface.Instance.ExchangeGift("0");//0为监听所有开关促激励了加的礼包类型
        ASCSDKInterface.Instance.getGiftInfo = null;//防止外部调用了监听造成重复
        // The handler only logs; the answer to ExchangeGift arrives later through
        // ASCSDKCallback.OnGetGiftInfo, which calls this delegate with the parsed prop number and
        // message.
        ASCSDKInterface.Instance.getGiftInfo = delegate (int propNumber, string msg) 
        { 
            ASCSDKInterface.Instance.NativeLog("propNumber:"+ propNumber+"  msg:"+msg);
        };

    }
    void OnGetRate()
    {

        // Shows or hides the Evaluation object, so the rate button is visible only when the SDK
        // reports the flag as true.
        bool flag = ASCSDKInterface.Instance.GetRateFlag();
        Evaluation.SetActive(flag);
        ASCSDKInterface.Instance.NativeLog("GetRateFlag:" + flag);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void SubmitGameDataAfferent(int type)
    {
        ASCExtraGameData gameData = new ASCExtraGameData();
        gameData.dataType = type;
        gameData.roleID = "role01";//帐号id
        gameData.roleName = "role01";//角色名称
        gameData.roleLevel = "10";//角色等级
        gameData.serverID = 1;//区号
        gameData.serverName = "asc";//区号名称
        gameData.moneyNum = 1;//账户余额
        gameData.roleCreateTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();//创建时间
        gameData.roleLevelUpTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();//等级提升时间

        ASCSDKInterface.Instance.SubmitGameData(gameData);
    }

    /// <summary>
    /// 当登录成功后进行回调  
    /// </summary>
    private void OnLoginSuc(ASCLoginResult result)
    {
        // Failure is checked first, so a failed result never shows its switch-account flag or
        // token.
        if (!result.isSuc)
        {
            txtState.text = "登录失败(login failure)";
            return;
        }
        if (result.isSwitchAccount)
        {
            txtState.text = "切换帐号成功(Switch account successful):"
                + result.token;
        }
        else
        {
            txtState.text = "登录成功(login successfully):"
                + result.token;
        }
    }

    /// <summary>
    /// 回调登出接口
    /// </summary>
    private void OnLogout()
    {
        txtState.text = "未登录(not log in)";
    }

    /// <summary>
    /// 单击登录按钮
    /// </summary>
    private void OnLoginClick()
    {
        ASCSDKInterface.Instance.Login();
    }

    
    /// <summary>
    /// 单击好评按钮
    /// </summary>
    private void OnEvaluationClick()
    {
        ASCSDKInterface.Instance.Evaluation();
    }

    /// <summary>
    /// 单击插屏按钮
    /// </summary>
    private void OnIntersClick()
    {
       // level_index is incremented before use, so with the default of 3 the first interstitial
       // gets "4" and the next "5"; nothing happens while the SDK flag is false.
       if (ASCSDKInterface.Instance.GetIntersFlag())
       {
            level_index++;
            ASCSDKInterface.Instance.ShowInters(""+level_index);
       }
    }

    /// <summary>
    /// 单击视频广告
    /// </summary>
    private void OnshowVideo()
    {
        // Playback is requested only while the SDK says a video is available; its result comes
        // back through ASCSDKCallback.OnPlayVideoSuc.
        if (ASCSDKInterface.Instance.GetVideoFlag())
        {
            ASCSDKInterface.Instance.ShowVideo();
        }
    }

    /// <summary>
    /// 单击Banner
    /// </summary>
    private void OnBannerClick()
    {
        // lg records whether the banner is hidden; from its default false, the first click hides
        // it and relabels the button's first child Text to offer showing it again.
        lg = !lg;
        if (lg)
        {
            ASCSDKInterface.Instance.HideBanner();
            BannerBtn.transform.GetChild(0).GetComponent<Text>().text = "展示横幅";
        }
        else
        {
            ASCSDKInterface.Instance.ShowBanner();
            BannerBtn.transform.GetChild(0).GetComponent<Text>().text = "隐藏横幅";
        }
    }

    /// <summary>
    /// 单击支付按钮
    /// </summary>
    private void OnPayClick()
    {
        // Every value is fixed sample data; the SDK reports the outcome later through
        // ASCSDKCallback.OnPaySuc.
        ASCPayParams payParams = new ASCPayParams();
        payParams.productId = "1";//游戏商品ID
        payParams.productName = "元宝";//游戏商品名称
        payParams.productDesc = "购买100元宝，赠送20元宝";//游戏商品描述
        payParams.price = 1;//商品价格，单位为分，如：1元，此处请写100
        payParams.buyNum = 1;//购买商品个数
        payParams.coinNum = 300;//购买商品数量*每个商品的虚拟货币数量
        payParams.serverId = "10";//服务器ID
        payParams.serverName = "地狱之恋";//服务器名称
        payParams.roleId = "asc_24532452";//角色ID
        payParams.roleName = "麻利麻利吼";//角色名称
        payParams.roleLevel = 15;   //角色等级
        payParams.payNotifyUrl = "http://localhost:8080/payCallback";//服务器支付通知回调地址
        payParams.vip = "v15";//vip等级
        ASCSDKInterface.Instance.Pay(payParams);
    }

    /// <summary>
    /// 分享
    /// </summary>
    private void Share()
    {
        ShareParams mShareParams = new ShareParams();
        mShareParams.title = "分享标题";
        mShareParams.titleUrl = "http://www.share-site.example/";
        mShareParams.sourceName = "ASCSDK出处名称";
        mShareParams.sourceUrl = "http://www.share-site.example/";
        mShareParams.content = "分享内容";
        mShareParams.url = "http://www.share-site.example/";
        mShareParams.imgUrl = "http://www.share-site.example/";
        mShareParams.dialogMode = true;

        mShareParams.notifyIcon = 1;
        mShareParams.notifyIconText = "文字";
        mShareParams.comment = "评论，人人网分享必须参数，不能为空";

        // The share parameters are likewise fixed samples passed unchanged to the SDK.
        ASCSDKInterface.Instance.Share(mShareParams);
    }
}
