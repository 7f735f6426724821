/*
 * Shows the score and countdown each frame and ends the game: reaching 1000 points shows the win
 * panel, and a timer at or below zero shows the lose panel; both freeze time and hide the pause
 * panel.
 */
using UnityEngine;
using TMPro;

public class ScoreTextDisplayer : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI timerText;
    public int scoreTotal = 0;
    public GameObject win;
    public GameObject lose;
    public GameObject pause;
    public GameObject score;
    public float timeRemaining;
    // Start is called before the first frame update
    void Start()
    {
        win.SetActive(false);
        lose.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        scoreText.text = scoreTotal.ToString();
        if (scoreTotal >= 1000)
        {
            Time.timeScale = 0;
            // A positive value keeps the lose branch from firing, since deltaTime is zero while
            // time is frozen.
            timeRemaining = 763;
            win.SetActive(true);
            pause.SetActive(false);
        }
        timerText.text = Mathf.Round(timeRemaining).ToString();
        if (timeRemaining > 0)
        {
            timeRemaining -= Time.deltaTime;
        }
        else
        {
            Time.timeScale = 0;
            lose.SetActive(true);
            pause.SetActive(false);
        }
    }
}
