/*
 * The shop's saved choices: whether the item at an index under ShopItemContainer is unlocked, and
 * which item is the current one (0 at first).
 */
using UnityEngine;

public static class GamePlayerPrefs
{
    private const string CURR_ITEM_KEY = "CurrItem";

    public static bool IsBuyedItem(int index)
    {
        return ShopItemContainer.instance.transform.GetChild(index).GetComponent<ShopItem>().unlocked;
    }

    public static int GetCurrItem()
    {
        return PlayerPrefs.GetInt(CURR_ITEM_KEY, 0);
    }

    public static void SetCurrItem(int index)
    {
        PlayerPrefs.SetInt(CURR_ITEM_KEY, index);
        PlayerPrefs.Save();
    }
}
