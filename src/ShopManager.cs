/*
 * Lays one ItemView tile for each ShopItem under ShopItemContainer, and makes a clicked tile's item
 * the current one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public static ShopManager instance;
    public ItemView itemPrefab;
    public Transform content;
    private List<ItemView> _items = new List<ItemView>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Transform container = ShopItemContainer.instance.transform;
        for (int i = 0; i < container.childCount; i++)
        {
            ItemView item = Instantiate(itemPrefab, content);
            item.name = "Item" + (i + 1);
            item.Index = i;
            item.ItemImg.sprite = container.GetChild(i).GetComponent<ShopItem>().sprite.sprite;
            item.gameObject.SetActive(true);
            _items.Add(item);
        }
    }

    public void SetSelectItem(int index)
    {
        GamePlayerPrefs.SetCurrItem(index);
        for (int i = 0; i < _items.Count; i++)
        {
            _items[i].UpdateState();
        }
    }
}
