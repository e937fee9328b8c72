/*
 * Remembers the names of the bought shop items in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopHandler : MonoBehaviour
{
    private const string PREFS_KEY = "BoughtItems";

    public static ShopHandler instance;

    void Awake()
    {
        instance = this;
    }

    public List<string> GetBoughtItemsNames()
    {
        string names = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
        return names.Length == 0 ? new List<string>() : new List<string>(names.Split('\n'));
    }

    public void UnlockShopItem(ShopItem item)
    {
        List<string> names = GetBoughtItemsNames();
        if (!names.Contains(item.gameObject.name))
        {
            names.Add(item.gameObject.name);
        }
        PlayerPrefs.SetString(PREFS_KEY, string.Join("\n", names));
        PlayerPrefs.Save();
    }
}
