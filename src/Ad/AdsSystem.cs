/*
 * Wraps a native SDK singleton for interstitials, rewarded videos, rating prompts, payment,
 * sharing and game-data reporting, with the IsOpen switch gating most of them. Start calls
 * InitAdsSystem, which initializes the SDK and registers the video, login, logout and pay
 * callbacks, so VideoDelegate and PayDelegate only receive results after that call. GameOver
 * counts deaths and, after the eleventh, chooses between a rating prompt and the current death-ad
 * type. Each interstitial or video show attempt stores a flag in PlayerPrefs. A flag of 1 blocks
 * repeat shows until ShowDeadAds switches type and resets both flags to -1. Results go back out
 * through EventManager events and an optional one-shot callback.
 */
using UnityEngine;
using System;
using DG.Tweening;

namespace Ad
{
	public class AdsSystem : MonoBehaviour
	{

		/// <summary>
		/// On Android this asks the SDK whether an interstitial is ready, and only when IsOpen is
		/// set. On any other platform it returns true about half the time, because Random.value
		/// &lt;= 0.5 holds for roughly half its range.
		/// </summary>
		public bool IsInterFlag {
			get {
				if (Application.platform == RuntimePlatform.Android) {
					if (IsOpen) {
						return ASCSDKInterface.Instance.GetIntersFlag ();
					}
					return false;
				} else {
					var rand = UnityEngine.Random.value;
					if (rand <= 0.5f)
						return true;
					else
						return false;
				}
			}
		}

		/// <summary>
		/// Unlike the other two flags, this is false on every platform except Android. Elsewhere
		/// the parameterless ShowVideo therefore never sets the video flag to 1 and only logs a
		/// failure.
		/// </summary>
		public bool IsVideoFlag {
			get {
				if (Application.platform == RuntimePlatform.Android) {
					if (IsOpen) {
						return ASCSDKInterface.Instance.GetVideoFlag ();
					}
					return false;
				}
				return false;
			}
		}

		/// <summary>
		/// Follows the same pattern as IsInterFlag: it asks the SDK on Android when IsOpen is set,
		/// and is a coin flip on other platforms.
		/// </summary>
		public bool IsRateFlag {
			get {
				if (Application.platform == RuntimePlatform.Android) {
					if (IsOpen) {
						return ASCSDKInterface.Instance.GetRateFlag ();
					}
					return false;
				} else {
					if (UnityEngine.Random.value < 0.5f)
						return true;
					else
						return false;
				}
			}
		}

		/// <summary>
		/// Cached singleton, filled lazily by GetInstance and cleared in OnDestroy.
		/// </summary>
		protected static AdsSystem Instance;
		public enum DeadAdsType
		{
			Inter,
			Video,
		}

		/// <summary>
		/// One-shot listener set by ShowVideo(Action) and set to null right after VideoDelegate
		/// invokes it, so each stored callback receives at most one video result.
		/// </summary>
		Action<string> Callback;
		/// <summary>
		/// Starts as Inter, the enum's default value, and is changed only by ShowDeadAds(true).
		/// </summary>
		DeadAdsType currDeadAdsType;

		public bool IsOpen = true; //广告系统的开关，可根据现实需要进行配置

		public static readonly string PAY_INFO = "Pay_INFO";
		public static readonly string VIDEO_INFO = "VIDEO_INFO";
		public static readonly string EVALUATION = "evaluation";

		//存储展示广告的次数
		int InterNum;
		int VideoNum;
		int SplashNum;
		//游戏结束次数
		int DeadCount;

		/// <summary>
		/// 间隔次数，每DeadCount % Interval时显示广告，间隔规则可自行更改
		/// </summary>
		public int Interval = 5;
		public int Inter_index = 3;
		/// <summary>
		/// Stays -1 until the first failed rating prompt, then becomes 1; ShowRate uses it to undo
		/// one death count only once.
		/// </summary>
		int RateFlag = -1;
		/// <summary>
		/// 目前看完全没有作用，只是代码测试
		/// </summary>
		int InterFailCount = 0;
		int videoFailCount = 0;

		public AdsSystem ()
		{
			
		}

		/// <summary>
		/// Returns the cached instance, or else one found in the scene. If several exist it returns
		/// the found one without further steps. If none exists it reuses a GameObject named after
		/// the class or creates one, adds the component and keeps it across scene loads.
		/// </summary>
		public static AdsSystem GetInstance ()
		{
			if (Instance == null) {
				Instance = FindObjectOfType<AdsSystem> ();
				if (FindObjectsOfType (typeof(AdsSystem)).Length > 1) {
					return Instance;
				}
				//安卓打包时没有跳转主界面，因为MonoBehaviourExtension(Singleton)在Awake方法时出现Missing对象，Instance为空，导致创建一个新的AdsSystem
				//因此改成当Instance为空时，从场景中根据AdsSystem该类名来查找对应的实例
				if (Instance == null) {
					string className = typeof(AdsSystem).Name;
					GameObject go = GameObject.Find (className);
					if (go == null) {
						go = new GameObject (className);
					}
					Instance = go.AddComponent<AdsSystem> ();
					DontDestroyOnLoad (go);
				}
			}
			
			return Instance;
		}

		protected virtual void OnDestroy ()
		{
			Instance = null;
		}

		void Start ()
		{
			Debug.Log (DateTime.Now.Second.ToString ());
			// The SDK is initialized only if IsOpen is already true at Start; turning IsOpen on
			// later does not call InitAdsSystem by itself.
			if (IsOpen) {
				InitAdsSystem ();
			}
		}

		/// <summary>
		/// 广告初始化一键设置
		/// </summary>
		public void InitAdsSystem ()
		{
			Debug.Log ("InitAds...");
			Ad.ASCSDKInterface.Instance.Init();
			ASCSDKInterface.Instance.OnVideoCallBack = VideoDelegate;
			ASCSDKInterface.Instance.OnLoginSuc = LoginDelegate;
			ASCSDKInterface.Instance.OnLogout = LoginOutDelegate;
			// The product id passed to the pay callback is dropped, so only the status reaches
			// PayDelegate and the PAY_INFO listeners.
			ASCSDKInterface.Instance.OnPayCallBack = (status, productId) => PayDelegate (status);
			// Reports game data with type 3 once all callbacks are wired.
			SubmitGameData (3);
		}

		public void InitAds ()
		{
		}

		/// <summary>
		/// Worked cases with Interval 5: deaths 1 to 11 show nothing. Deaths 20, 30 and 50 show the
		/// rating prompt, and this check runs before the modulo test. Deaths 15, 25 and 35 switch
		/// the ad type and show it. Every other death re-shows the current type. The DeadCount ==
		/// 12 test only matters if Interval divides 12, for example 3, 4 or 6.
		/// </summary>
		public void GameOver ()
		{
			++DeadCount;
			ASCSDKLog (string.Format ("dead count :{0}", DeadCount));
			if (DeadCount > 11) {
				if (DeadCount == 20 || DeadCount == 30 || DeadCount == 50) {
					ShowRate ();
				} else if (DeadCount % Interval == 0) {
					if (DeadCount == 12)
						ShowDeadAds (false);
					else
						ShowDeadAds (true);
				} else {
					ShowDeadAds ();
				}
			}
		}

		void Update ()
		{
			if (Input.GetKeyDown (KeyCode.D)) {
			}
			// Releasing Escape exits through the SDK and then reports game data with type 5.
			if (Input.GetKeyUp (KeyCode.Escape)) {
				ASCSDKInterface.Instance.SDKExit();//游戏退出
				SubmitGameData (5);
			}
		}

		/// <summary>
		/// With _switch set, this flips between Inter and Video and resets both PlayerPrefs flags
		/// to -1, so an earlier successful show does not block the new type.
		/// </summary>
		void ShowDeadAds (bool _switch = false)
		{
			if (_switch) {
				currDeadAdsType = currDeadAdsType == DeadAdsType.Inter ? DeadAdsType.Video : DeadAdsType.Inter;
				ASCSDKLog (string.Format ("switch ads type: {0}", currDeadAdsType.ToString ()));
				SetInterFlag (-1);
				SetVideoFlag (-1);
			}
			if (currDeadAdsType == DeadAdsType.Inter) {
				ShowInter ();
			} 
			else if (currDeadAdsType == DeadAdsType.Video) {
				ShowVideo ();
			}
		}

		public void InitBanner ()
		{
		}

		public void OnBannerClick (bool isOn)
		{
			if (isOn) {
				ASCSDKInterface.Instance.ShowBanner ();
			} else {
				ASCSDKInterface.Instance.HideBanner ();
			}
		}

		public void ShowInter (int _level = 0)
		{
			if (!IsOpen)
				return;
			// A stored flag of 1 blocks every further interstitial until ShowDeadAds switches type
			// or SetInterFlag is called with another value.
			if (GetInterFlag () == 1) {
				return;
			}
			if (IsInterFlag) {
				SetInterFlag (1);
				ASCSDKLog ("show inter success");
				if (Application.platform == RuntimePlatform.Android) {
					// _level reaches the SDK as its decimal string; for example 0 becomes "0".
					Ad.ASCSDKInterface.Instance.ShowInters (_level + string.Empty);
				}
			} else {
				SetInterFlag (-1);
				ASCSDKLog (string.Format ("show inter fail，count：{0}", ++InterFailCount));
			}
		}

		public void ShowSplash ()
		{
		}

		void VideoDelegate (Ad.CallBackStatus status)
		{
			ASCSDKLog (status.ToString ());
			string msg = string.Empty;
			// Any status other than SUCCEED or FAILURE is dispatched as VIDEO_INFO with an empty
			// message.
			switch (status) {
			case CallBackStatus.SUCCEED:
				msg = "SUCCEED";
				break;
			case CallBackStatus.FAILURE:
				msg = "FAILURE";
				break;
			default:
				break;
			}
			EventManager.Instance.DispatchEvent (VIDEO_INFO, msg);
			if (Callback != null) {
				Callback(msg);
			}
			Callback = null;
		}

		/// <summary>
		/// This overload skips the PlayerPrefs video flag and the availability check. A null
		/// callback keeps whatever callback was stored before. In the Windows editor it returns
		/// before storing the callback. A call with no arguments binds to the parameterless
		/// overload instead, so this path needs an explicit argument.
		/// </summary>
		public void ShowVideo (Action<string> _callback = null)
		{
			if (!IsOpen || Application.platform == RuntimePlatform.WindowsEditor)
				return;
			if (_callback != null)
				Callback = _callback;
			if (Application.platform == RuntimePlatform.Android) {
				Ad.ASCSDKInterface.Instance.ShowVideo ();
			}
		}

		
		/// <summary>
		/// Mirrors ShowInter but uses the video flag.
		/// </summary>
		public void ShowVideo ()
		{
			if (!IsOpen) {
				return;
			}
			if (GetVideoFlag () == 1) {
				return;
			}
			if (IsVideoFlag) {
				SetVideoFlag (1);
				ASCSDKLog ("show video success");
				if (Application.platform == RuntimePlatform.Android) {
					Ad.ASCSDKInterface.Instance.ShowVideo ();
				}
			} else {
				SetVideoFlag (-1);
				ASCSDKLog (string.Format ("show video fail, count: {0}", ++videoFailCount));
			}
		}

		void PayDelegate (Ad.CallBackStatus status)
		{
			string msg = string.Empty;
			switch (status) {
			case CallBackStatus.SUCCEED:
				Debug.Log ("支付成功" + status);
				msg = "SUCCEED";
				break;
			case CallBackStatus.FAILURE:
				msg = "FAILURE";
				Debug.Log ("支付失败" + status);
				break;
			default:
				break;
			}
			EventManager.Instance.DispatchEvent (PAY_INFO, msg);
		}

		public void PayHandle ()
		{
			if (!IsOpen) {
				return;
			}
			// Sends a fixed demo order through the full overload; its result arrives later through
			// PayDelegate.
			PayHandle("101", "huaxue", "滑雪", 1, 1, 10000, "101", "server01", "role001", "role_demo", 2, "http://localhost:8080/payCallback", "222", "abc");
		}

		public void PayHandle (string _productID, string _productName, string _productDesc, int _price, int _coinNum)
		{
		}

		public void PayHandle (string _productID, string _productName, string _productDesc,
		    int _price, int _buyNum, int _coinNum, string _serverID, string _serverName,
		    string _roleID, string _roleName, int _roleLevel, string _url, string _vip, string _extesion)
		{
			// Copies each argument one-to-one into ASCPayParams before handing it to the SDK.
			Ad.ASCPayParams param = new Ad.ASCPayParams ();
			param.productId = _productID;
			param.productName = _productName;
			param.productDesc = _productDesc;
			param.price = _price;
			param.buyNum = _buyNum;
			param.coinNum = _coinNum;
			param.serverId = _serverID;
			param.serverName = _serverName;
			param.roleId = _roleID;
			param.roleName = _roleName; 
			param.roleLevel = _roleLevel;
			param.payNotifyUrl = _url;
			param.vip = _vip;
			param.extension = _extesion;
			Ad.ASCSDKInterface.Instance.Pay (param);
		}

		public void Share ()
		{
		}

		public void Share (string _title, string _titleUrl, string _sourceName, string _sourceUrl,
		    string _content, string _url, string _imgUrl, bool _dialogMode, int _notifyIcon, string _notifyiconText, string _comment)
		{
			// Copies each argument one-to-one into ShareParams; no result is reported back to this
			// class.
			ShareParams param = new ShareParams ();
			param.title = _title;
			param.titleUrl = _titleUrl;
			param.sourceName = _sourceName;
			param.sourceUrl = _sourceUrl;
			param.content = _content;
			param.url = _url;
			param.imgUrl = _imgUrl;
			param.dialogMode = _dialogMode;
			param.notifyIcon = _notifyIcon;
			param.notifyIconText = _notifyiconText;
			param.comment = _comment;
			ASCSDKInterface.Instance.Share (param);
		}

		void ShowRate ()
		{
			if (!IsOpen)
				return;

			// When the SDK reports that rating is possible, listeners receive EVALUATION with
			// true; both failure branches dispatch false.
			if (IsRateFlag) {
				EventManager.Instance.DispatchEvent (EVALUATION, true);
			} else {
				// Worked case: a first failure at death 20 lowers DeadCount to 19, so the next
				// GameOver brings it back to 20 and the rating prompt is tried once more. A second
				// failure leaves the count unchanged.
				if (RateFlag == -1) {
					RateFlag = 1;
					DeadCount--; //避免计数为20时，因为第一次加载互推为空时，没有再次调用此方法，因为DeadCount % Interval != 0
					ASCSDKLog ("第一次调用评价失败");
				} else {
					ASCSDKLog ("第两次调用评价失败");
				}
				EventManager.Instance.DispatchEvent (EVALUATION, false);
			}
		}

		public void Evaluation ()
		{
			if (!IsOpen)
				return;
			ASCSDKLog ("Evaluation SUCCEED");
			if (Application.platform == RuntimePlatform.Android) {
				Ad.ASCSDKInterface.Instance.Evaluation ();
			} else {
				ASCSDKLog (string.Format ("Call Evaluation"));
			}
		}

		void LoginOutDelegate ()
		{
		}

		void LoginDelegate (ASCLoginResult data)
		{
		}

		/// <summary>
		/// Builds a fixed role record. It stamps both the creation time and the level-up time with
		/// the current Unix time in whole seconds, so every call reports the moment of that call
		/// for both.
		/// </summary>
		void SubmitGameData (int _type)
		{
			ASCExtraGameData extraGameData = new ASCExtraGameData ();
			extraGameData.dataType = _type;
			//角色id  String   此参数为必填参数  不能为空
			extraGameData.roleID = "101";
			//角色名   String   此参数为必填参数  不能为空
			extraGameData.roleName = "TheRole";
			//角色等级   String    此参数为必填参数  不能为空
			extraGameData.roleLevel = "01";
			//角色服务器所在ID   Int      此参数为必填参数  不能为空
			extraGameData.serverID = 1;
			//角色所在服务器名称  String.   此参数为必填参数  不能为空
			extraGameData.serverName = "ASC001";
			//游戏货币数值  String.     此参数为必填参数  不能为空
			extraGameData.moneyNum = 1;
			//角色创建时间   时间戳（单位秒）
			extraGameData.roleCreateTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds ().ToString ();
			//角色升级时间   时间戳（单位秒）
			extraGameData.roleLevelUpTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds ().ToString ();
			ASCSDKInterface.Instance.SubmitGameData (extraGameData);
		}

		/// <summary>
		/// Logs the string.
		/// 输出备忘录log日志，处理中文乱码
		/// </summary>
		/// <param name="_str">Log.</param>
		public void ASCSDKLog (string _str)
		{
			Debug.Log (_str);
			// On Android each message is also forwarded to the SDK's NativeLog.
			if (Application.platform == RuntimePlatform.Android) {
				Ad.ASCSDKInterface.Instance.NativeLog (_str);
			}
		}

		/// <summary>
		/// Returns Unix time as a double, so the string can include a fractional part, unlike the
		/// whole seconds used by SubmitGameData.
		/// </summary>
		public string GetTimeStampSeconds ()
		{
			double _secs = (DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
			return _secs.ToString ();
		}

		/// <summary>
		/// The flags are kept in PlayerPrefs, so they persist between sessions; -1 is returned when
		/// no flag has been stored.
		/// </summary>
		public void SetInterFlag (int _flag)
		{
			PlayerPrefs.SetInt ("InterFlag", _flag);
		}

		public int GetInterFlag ()
		{
			return PlayerPrefs.GetInt ("InterFlag", -1);
		}

		public void SetVideoFlag (int _flag)
		{
			PlayerPrefs.SetInt ("VideoFlag", _flag);
		}

		public int GetVideoFlag ()
		{
			return PlayerPrefs.GetInt ("VideoFlag", -1);
		}
	}
}
