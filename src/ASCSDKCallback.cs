/*
 * Receives the SDK's native results as method calls carrying JSON strings and turns them into
 * calls on the delegates held by ASCSDKInterface.Instance. InitCallback creates or finds one
 * persistent object named "(ascsdk_callback)" to carry this component. Each handler parses with
 * MiniJSON, falls back to defaults for missing keys and skips any delegate that is null, so
 * results arriving before a listener is assigned are dropped apart from their log line.
 */
using System.Collections.Generic;
using UnityEngine;
using Ad;

public class ASCSDKCallback : MonoBehaviour
{
    private static object _lock = new object();
    private static ASCSDKCallback _instance;
    public ASCSDKCallback() { }

    public static ASCSDKCallback InitCallback()
    {
        Debug.LogError("Callback->InitCallback");
        // The lock makes concurrent first calls share one instance; later calls return the cached
        // _instance without searching.
        lock (_lock)
        {
            if (_instance == null)
            {
                // An existing object with this name is reused, so a scene-placed receiver is not
                // duplicated; only a newly created one is marked DontDestroyOnLoad.
                GameObject go = GameObject.Find("(ascsdk_callback)");
                if (go == null)
                {
                    go = new GameObject("(ascsdk_callback)");
                    _instance = go.AddComponent<ASCSDKCallback>();
                    DontDestroyOnLoad(go);
                }
                else
                {
                    _instance = go.GetComponent<ASCSDKCallback>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 安卓初始化成功回调
    /// </summary>
    public void OnInitSuc()
    {
        Debug.LogError("Callback->OnInitSuc");
        // Login starts automatically once the native side reports that initialisation succeeded.
        ASCSDKInterface.Instance.Login();
    }

    /// <summary>
    /// 安卓登录成功回调
    /// </summary>
    /// <param name="jsonData"></param>
    public void OnLoginSuc(string jsonData)
    {
        Debug.LogError("Callback->OnLoginSuc");
        ASCLoginResult result = parseLoginResult(jsonData);
        // Null only when the JSON does not parse; missing keys still yield a result with default
        // fields.
        if (result == null)
        {
            Debug.LogError("The data parse error." + jsonData);
            return;
        }
        if (ASCSDKInterface.Instance.OnLoginSuc != null)
        {
            ASCSDKInterface.Instance.OnLoginSuc(result);
        }

    }

    /// <summary>
    /// 当切换账号时回调此方法
    /// </summary>
    public void OnSwitchLogin()
    {
        Debug.LogError("Callback->OnSwitchLogin");
        // An account switch is reported to listeners as a logout, so ClickObject shows its
        // not-logged-in text.
        if (ASCSDKInterface.Instance.OnLogout != null)
        {
            ASCSDKInterface.Instance.OnLogout();
        }
    }

    /// <summary>
    /// 当登出时回调此方法
    /// </summary>
    public void OnLogout()
    {
        Debug.LogError("Callback->OnLogout");
        if (ASCSDKInterface.Instance.OnLogout != null)
        {
            ASCSDKInterface.Instance.OnLogout();
        }
    }

    /// <summary>
	/// 激励视频播放回调
	/// </summary>
	/// <param name="jsonData"></param>
	public void OnPlayVideoSuc(string jsonData)
    {
       
        object obj = MiniJSON.Json.Deserialize(jsonData);
        // Defaults to 0, so an unparsable payload or a missing videoResult counts as failure; only
        // the value 1 means success, e.g. {"videoResult":1} gives SUCCEED and 2 gives FAILURE.
        int result = 0;
        if (obj != null)
        {
            Dictionary<string, object> data = obj as Dictionary<string, object>;
            if (data.ContainsKey("videoResult"))
            {
                // int.Parse throws on non-integer text, ending the handler before any callback
                // runs.
                result = int.Parse(data["videoResult"].ToString());
            }

        }

        if (result == 1)
        {
            if (ASCSDKInterface.Instance.OnVideoCallBack != null)
            {
                ASCSDKInterface.Instance.OnVideoCallBack(CallBackStatus.SUCCEED);
            }
        }
        else
        {
            if (ASCSDKInterface.Instance.OnVideoCallBack != null)
            {
                ASCSDKInterface.Instance.OnVideoCallBack(CallBackStatus.FAILURE);
            }
        }
        ASCSDKInterface.Instance.NativeLog("OnPlayVideoSuc:The OnPlayVideoSuc video Result = " + result);
    }

    /// <summary>
    /// ios支付成功回调
    /// </summary>
    public void OnPaySuc(string jsonData)
    {
        object obj = MiniJSON.Json.Deserialize(jsonData);
        // With -1 defaults, a missing payResult counts as failure and a missing productId is still
        // passed on as -1.
        int payResult = -1;
        int productId = -1;
        if (obj != null)
        {
            Dictionary<string, object> data = obj as Dictionary<string, object>;
            if (data.ContainsKey("payResult"))
            {
                payResult = int.Parse(data["payResult"].ToString());
            }
            if (data.ContainsKey("productId"))
            {
                productId = int.Parse(data["productId"].ToString());
            }
        }

        // Unlike video, success here is payResult 0, so {"payResult":0,"productId":5} reports
        // SUCCEED for product 5.
        if (payResult == 0)
        {
            if (ASCSDKInterface.Instance.OnPayCallBack != null)
            {
                ASCSDKInterface.Instance.OnPayCallBack(CallBackStatus.SUCCEED, productId);
            }
        }
        else
        {
            if (ASCSDKInterface.Instance.OnPayCallBack != null)
            {
                ASCSDKInterface.Instance.OnPayCallBack(CallBackStatus.FAILURE, productId);
            }
        }
    }

    private ASCLoginResult parseLoginResult(string str)
    {
        object obj = MiniJSON.Json.Deserialize(str);
        if (obj != null)
        {
            Dictionary<string, object> data = obj as Dictionary<string, object>;
            ASCLoginResult result = new ASCLoginResult();
            // Keys are read independently, so any subset may be present; bool.Parse accepts the
            // True/False text that ToString gives for JSON booleans.
            if (data.ContainsKey("isSuc"))
            {
                result.isSuc = bool.Parse(data["isSuc"].ToString());
            }
            if (data.ContainsKey("isSwitchAccount"))
            {
                result.isSwitchAccount = bool.Parse(data["isSwitchAccount"].ToString());
            }
            if (data.ContainsKey("userID"))
            {
                result.userID = data["userID"].ToString();
            }
            if (data.ContainsKey("sdkUserID"))
            {
                result.sdkUserID = data["sdkUserID"].ToString();
            }
            if (data.ContainsKey("username"))
            {
                result.username = data["username"].ToString();
            }
            if (data.ContainsKey("sdkUsername"))
            {
                result.sdkUsername = data["sdkUsername"].ToString();
            }
            if (data.ContainsKey("token"))
            {
                result.token = data["token"].ToString();
            }
            return result;
        }
        return null;
    }

    public void OnGetGiftInfo(string jsonData)
    {
        ASCSDKInterface.Instance.NativeLog("OnGetGiftInfo:" + jsonData);
        object obj = MiniJSON.Json.Deserialize(jsonData);
        if (obj != null)
        {
            Dictionary<string, object> data = obj as Dictionary<string, object>;
            string msg = string.Empty;
            // Defaults of 0 and an empty message are passed on when the keys are absent; with no
            // listener set only the log line runs.
            int propNumber = 0;
            if (data.ContainsKey("propNumber"))
            {
                propNumber = int.Parse(data["propNumber"].ToString());
            }
            if (data.ContainsKey("msg"))
            {
                msg = data["msg"].ToString();
            }
            if (ASCSDKInterface.Instance.getGiftInfo != null)
            {
                ASCSDKInterface.Instance.getGiftInfo(propNumber, msg);
                ASCSDKInterface.Instance.NativeLog("OnGetGiftInfo成功回调unity方法:");
            }
        }

    }

    public void OnGetProductInfo(string jsonData)
    {
        // Product information is only logged; no delegate is invoked.
        ASCSDKInterface.Instance.NativeLog("OnGetProductInfo:" + jsonData);
    }
}
