/*
 * Exposes the scene's container through a static instance that Awake assigns.
 */
using UnityEngine;

public class ShopItemContainer : MonoBehaviour
{
    public static ShopItemContainer instance;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }

    void Update()
    {

    }
}
