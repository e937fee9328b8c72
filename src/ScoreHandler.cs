/*
 * Counts the run's score (sling points reached) and special points (stars), shows the score, and
 * keeps the best score in a ScoreHandlerData saved with PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreHandler : MonoBehaviour
{
    private const string PREFS_KEY = "ScoreHandlerData";

    public static ScoreHandler instance;
    public int score;
    public int specialPoints;
    public Text scoreText;
    public ScoreHandlerData data;

    void Awake()
    {
        instance = this;
        data = JsonUtility.FromJson<ScoreHandlerData>(PlayerPrefs.GetString(PREFS_KEY, "{}"));
    }

    void Update()
    {
        scoreText.text = score.ToString();
    }

    public void SaveBestScore()
    {
        if (score > data.score)
        {
            data.score = score;
            data.highScoreScoredInThisSession = true;
            PlayerPrefs.SetString(PREFS_KEY, JsonUtility.ToJson(data));
            PlayerPrefs.Save();
        }
    }
}
