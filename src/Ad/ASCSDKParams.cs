/*
 * The values that pass between the game and the ASC SDK: call results, the login result, and the
 * parameters of a payment, a share and the game data that is submitted.
 */
namespace Ad
{
    public enum CallBackStatus
    {
        SUCCEED,
        FAILURE
    }

    public class ASCLoginResult
    {
        public bool isSuc;
        public bool isSwitchAccount;
        public string userID;
        public string sdkUserID;
        public string username;
        public string sdkUsername;
        public string token;
    }

    [System.Serializable]
    public class ASCPayParams
    {
        public string productId;
        public string productName;
        public string productDesc;
        public int price;
        public int buyNum;
        public int coinNum;
        public string serverId;
        public string serverName;
        public string roleId;
        public string roleName;
        public int roleLevel;
        public string payNotifyUrl;
        public string vip;
        public string extension;
    }

    [System.Serializable]
    public class ShareParams
    {
        public string title;
        public string titleUrl;
        public string sourceName;
        public string sourceUrl;
        public string content;
        public string url;
        public string imgUrl;
        public bool dialogMode;
        public int notifyIcon;
        public string notifyIconText;
        public string comment;
    }

    [System.Serializable]
    public class ASCExtraGameData
    {
        public int dataType;
        public string roleID;
        public string roleName;
        public string roleLevel;
        public int serverID;
        public string serverName;
        public int moneyNum;
        public string roleCreateTime;
        public string roleLevelUpTime;
    }
}
