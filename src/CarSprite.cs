/*
 * Shows the car's sprite except in the shop state; otherwise each LateUpdate copies the currently
 * selected item sprite from MainMenuGUI, so the car follows selection changes made earlier in the
 * frame.
 */
using UnityEngine;

public class CarSprite : MonoBehaviour
{
    SpriteRenderer spriteRend;

    // Start is called before the first frame update
    void Start()
    {
        spriteRend = GetComponent<SpriteRenderer>();
    }

    private void LateUpdate()
    {
        if (BramerexGameManager.instance.gameState == BramerexGameManager.GameState.shop)
        {
            spriteRend.enabled = false;
        }
        else
        {
            spriteRend.sprite = MainMenuGUI.instance.GetCurrItemSprite();
            spriteRend.enabled = true;
        }
    }
}
