/*
 * Drives a horizontal ScrollRect item picker. It resets to the left end on Start and lets other
 * code jump to a normalized position. At drag start it records scale figures of the selected item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollManager : MonoBehaviour,IBeginDragHandler,IEndDragHandler
{
    float smooth = 30;
    public List<Transform> BikeTrans;
    float targetPos = 0;
    bool isDrag;
    public List<float> itemList = new List<float>();

    ScrollRect scrollRect;

    GameObject CurrSelectedObj;
    float targetScale;
    float MaxScale;
    float proportion;

    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

    void Start()
    {
        scrollRect.horizontalNormalizedPosition = 0;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
        CurrSelectedObj = eventData.selectedObject;
        // A drag can begin with nothing selected; the scale fields then keep their previous
        // values.
        if (CurrSelectedObj==null)
        {
            return;
        }
        // targetScale is the ItemView's CurrLocalScale.x and MaxScale its present x scale.
        // Example: MaxScale 1.3 and targetScale 1 give proportion (1.3 - 1) / 1.5 = 0.2.
        targetScale = CurrSelectedObj.GetComponent<ItemView>().CurrLocalScale.x;
        MaxScale = CurrSelectedObj.transform.localScale.x;
        proportion = (MaxScale - targetScale) / 1.5f;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log(scrollRect.horizontalNormalizedPosition);
    }
    public void SetTargetPos(float pos)
    {
        Debug.Log("targetPos: " + pos);
        // Horizontal normalized position runs from 0 at the left edge to 1 at the right.
        scrollRect.horizontalNormalizedPosition = pos;
    }

    void Update()
    {
        if (BikeTrans.Count <= 0)
        {
            return;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
        }
    }
}
