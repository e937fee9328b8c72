/*
 * Represents one shop item. Start marks it unlocked if ShopHandler's bought list contains this
 * object's name or if it is unlocked by default. Buy unlocks it, sets its sprite color to white
 * and passes it to ShopHandler.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public int price;
    [HideInInspector]
    public SpriteRenderer sprite;
    public Vector3 originalScale;
    [HideInInspector]
    public bool unlocked;
    public bool unlockedByDefault;

    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        originalScale = transform.localScale;
    }

    void Start()
    {
        // The match is by GameObject name, so renaming an item in the scene changes whether it
        // counts as bought.
        if (ShopHandler.instance.GetBoughtItemsNames().Contains(gameObject.name) || unlockedByDefault)
        {
            unlocked = true;
        }
        else
        {
            unlocked = false;
        }
    }

    void Update()
    {

    }
    public void Buy()
    {
        unlocked = true;
        sprite.color = Color.white;
        ShopHandler.instance.UnlockShopItem(this);
    }

}
