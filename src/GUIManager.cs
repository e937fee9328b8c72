/*
 * Shows and hides the one-more-chance GUI (with the second-chance button) and the game-over GUI
 * (with the reload button).
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
    public static GUIManager instance;
    public GameObject oneMoreChanceGUI;
    public GameObject gameOverGUI;

    void Awake()
    {
        instance = this;
    }

    public void ShowOneMoreChanceGUI()
    {
        oneMoreChanceGUI.SetActive(true);
    }

    public void HideOneMoreChanceGUI()
    {
        oneMoreChanceGUI.SetActive(false);
    }

    public void ShowGameOverGUI()
    {
        gameOverGUI.SetActive(true);
    }
}
