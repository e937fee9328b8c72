/*
 * Shows a floating text prompt: the singleton's Text is moved to a canvas point, rises 200 units
 * over two seconds while fading in and then out, and is then reset. CreateText separately builds a
 * plain white Text object under the scene object named Canvas. ShowText relies on textComponent,
 * which is only assigned in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG;

public class TextPrompt : MonoBehaviour
{
    public static TextPrompt Instance;

    Text textComponent;
    public TextPrompt()
    {
    }

    void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        textComponent = GetComponent<Text>();
        // Parks the prompt far below the view until ShowText first places it.
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -10000f);
    }

    public void ShowText(Transform _child, string _tip, Transform canvas)
    {
        // Killing running tweens first lets a new prompt restart cleanly instead of fighting a
        // previous rise or fade.
        GetComponent<RectTransform>().DOKill();
        GetComponent<Text>().DOKill();
        if(_child == null)
        {
            _child = transform;
        }
        textComponent.text = _tip;
        Vector2 targetPoint = RectTransformTool.MousePointToCanvasPoint(_child, canvas);
        GetComponent<RectTransform>().anchoredPosition = targetPoint;
        GetComponent<RectTransform>().DOAnchorPosY(targetPoint.y + 200, 2f).OnComplete(() => {
            GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        });
        // Fading in over 0.5 s and out over 1.5 s matches the 2 s rise.
        textComponent.DOFade(1,0.5f).OnComplete(() => {
            textComponent.DOFade(0, 1.5f);
        });
    }

    public Transform CreateText()
    {
        GameObject _text = new GameObject("TextPrompt");
        _text.AddComponent<RectTransform>();
        _text.AddComponent<Text>().color = Color.white;
        _text.GetComponent<Text>().fontSize = 30;
        _text.GetComponent<RectTransform>().sizeDelta = new Vector2(200,40);
        _text.transform.SetParent(GameObject.Find("Canvas").transform);
        return _text.transform;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
