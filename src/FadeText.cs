/*
 * Fades the attached Text from opaque white to transparent and back, forever, restarting each time
 * the object is enabled; each half lasts about effectTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeText : MonoBehaviour
{
    public float effectTime = 1f;

    void OnEnable()
    {
        StartCoroutine(routineEffect());
    }

    IEnumerator routineEffect()
    {
        var text = GetComponent<Text>();
        Color startColor = Color.white;
        Color finalColor = startColor;
        finalColor.a = 0;

        float lerper = 0;
        float lerperTime = effectTime;

        while(true)
        {
            while (lerper <= 1)
            {
                // With effectTime 2 at 60 fps, each frame adds about 0.0083, so lerper passes 1
                // after roughly two seconds.
                lerper += Time.deltaTime / lerperTime;
                yield return new WaitForEndOfFrame();
                text.color = Color.Lerp(startColor, finalColor, lerper);
            }

            // Reset so the fade back in starts from transparent.
            lerper = 0;
            while (lerper <= 1)
            {
                lerper += Time.deltaTime / lerperTime;
                yield return new WaitForEndOfFrame();
                text.color = Color.Lerp(finalColor, startColor, lerper);
            }

            lerper = 0;
        }
    }
}
