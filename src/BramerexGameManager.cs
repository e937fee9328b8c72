/*
 * Holds whether the game or the shop is shown and whether the run's one more chance is used. After
 * a death, GameOver keeps the best score, counts the death for the ads and shows the one-more-chance
 * GUI, or the game-over GUI once the chance is used.
 */
using System.Collections;
using UnityEngine;
using Ad;

public class BramerexGameManager : MonoBehaviour
{
    public enum GameState { game, shop }

    public static BramerexGameManager instance;
    public GameState gameState = GameState.game;
    public bool oneMoreChanceUsed;

    void Awake()
    {
        instance = this;
    }

    public void GameOver(float delay)
    {
        StartCoroutine(GameOverDelayed(delay));
    }

    IEnumerator GameOverDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        ScoreHandler.instance.SaveBestScore();
        AdsSystem.GetInstance().GameOver();
        if (oneMoreChanceUsed)
        {
            GUIManager.instance.ShowGameOverGUI();
        }
        else
        {
            GUIManager.instance.ShowOneMoreChanceGUI();
        }
    }
}
