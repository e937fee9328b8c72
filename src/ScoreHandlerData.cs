/*
 * Serializable holder of a score and a flag for whether a high score was set this session.
 */
using UnityEngine;


[System.Serializable]
public class ScoreHandlerData
{
    public int score;
    public bool highScoreScoredInThisSession;
}
