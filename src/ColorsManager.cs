/*
 * Holds a colour palette and fades the main camera background to a random palette colour over
 * about half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColorsManager : MonoBehaviour
{
    public static ColorsManager instance;
    public Color[] colors;

    void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public Color GetRandomColor()
    {
        // Integer Random.Range excludes the upper bound, so every index is valid, but an empty
        // array throws.
        return colors[Random.Range(0, colors.Length)];
    }

    public void ChangeCameraColor()
    {
        StartCoroutine(ChangeCamColor());
    }
    IEnumerator ChangeCamColor()
    {
        float lerper = 0;
        float lerperTime = 0.5f;
        Color startingColor = Camera.main.backgroundColor;
        Color targetColor = instance.GetRandomColor();
        while(lerper <= 1)
        {
            // At 60 fps each step adds about 0.033, so the fade takes roughly 30 frames; Lerp
            // clamps the final overshoot to the target.
            lerper += Time.deltaTime / lerperTime;
            yield return new WaitForEndOfFrame();
            Camera.main.backgroundColor = Color.Lerp(startingColor, targetColor, lerper);
        }
    }
}
