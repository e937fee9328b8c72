/*
 * Shares a screenshot together with a configurable message, reachable through a static instance
 * that Awake assigns.
 */
using UnityEngine;

public class ShareManager : MonoBehaviour
{
    public string shareMessage;
    public static ShareManager instance;
    private void Awake()
    {
        instance = this;
    }
    public void share()
    {
        StartCoroutine(NativeShare.ShareScreenshotWithText(shareMessage));
    }
}
