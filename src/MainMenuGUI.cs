/*
 * Opens and closes the shop, setting BramerexGameManager's state to match, and gives the sprite of
 * the current shop item for the car.
 */
using UnityEngine;

public class MainMenuGUI : MonoBehaviour
{
    public static MainMenuGUI instance;
    public GameObject shopPanel;

    void Awake()
    {
        instance = this;
    }

    public Sprite GetCurrItemSprite()
    {
        return ShopItemContainer.instance.transform.GetChild(GamePlayerPrefs.GetCurrItem()).GetComponent<ShopItem>().sprite.sprite;
    }

    public void OpenShop()
    {
        BramerexGameManager.instance.gameState = BramerexGameManager.GameState.shop;
        shopPanel.SetActive(true);
    }

    public void CloseShop()
    {
        BramerexGameManager.instance.gameState = BramerexGameManager.GameState.game;
        shopPanel.SetActive(false);
    }
}
