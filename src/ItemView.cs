/*
 * Runs one shop tile: on start it labels itself with its one-based position, hooks its button to
 * the click handler, and sets its look from saved ownership and the current item. A click reaches
 * ShopManager only for an owned item, and UpdateState can be called again to refresh the tile.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemView : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            ClickHandle();
        });

        // Index is zero-based, so tile 0 shows "1"; Index must be set before Start runs.
        ValueText.text = string.Empty + (Index + 1);

        UpdateState();
    }

    void ClickHandle()
    {
        if (GamePlayerPrefs.IsBuyedItem(Index))//Set select
        {
            ShopManager.instance.SetSelectItem(Index);
        }

    }


    public Vector3 CurrLocalScale
    {
        get;
        set;
    }

    public int Index
    {
        get;
        set;
    }

    public Image ItemImg;

    public Image CheckImg;
    public Image highlightImg;
    public Text ValueText;

    public void SetData()
    {
    }

    public void UpdateState()
    {
        bool isBuyed = GamePlayerPrefs.IsBuyedItem(Index);
        bool unOwnSelect = isBuyed && GamePlayerPrefs.GetCurrItem() != Index;
        bool ownSelect = isBuyed && GamePlayerPrefs.GetCurrItem() == Index;
        // Unowned items are tinted black; owned ones keep full color.
        ItemImg.color = isBuyed ? Color.white : Color.black;
        ValueText.color = ownSelect  ? ColorTool.ColorHx16toRGB("cab74e") : ColorTool.ColorHx16toRGB("8078a4");
        CheckImg.gameObject.SetActive( ownSelect); 
        highlightImg.gameObject.SetActive(ownSelect);

    }


    public void SetRed()
    {

    }

    public void SetSign()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
