/*
 * Stand-in for the NativeShare plug-in: the phone's share sheet. At the end of the frame it takes
 * the screen as the screenshot would be taken and logs what it would share.
 */
using System.Collections;
using UnityEngine;

public static class NativeShare
{
    public static IEnumerator ShareScreenshotWithText(string text)
    {
        yield return new WaitForEndOfFrame();
        var screenshot = new Texture2D(Screen.width, Screen.height);
        Debug.Log(string.Format("NativeShare: screenshot {0}x{1} with text: {2}", screenshot.width, screenshot.height, text));
    }
}
