/*
 * Holds the run's score behind a static Instance set in Awake. AddScore adds to the score and
 * refreshes the attached Text, and Score returns the current total for the death handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreTextoScript : MonoBehaviour
{
    public static ScoreTextoScript Instance;

    Text texto;
    int score;

    void Awake()
    {
        Instance = this;
        texto = GetComponent<Text>();
    }

    public void AddScore(int s)
    {
        score += s;
        texto.text = score.ToString();
    }

    public int Score()
    {
        return score;
    }
}
