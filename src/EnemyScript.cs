/*
 * Handles an enemy's trigger hits: a player bullet deactivates it and adds one point and five
 * seconds to the shared score displayer, while a kill box only deactivates it; both destroy it
 * five seconds later.
 */
using UnityEngine;
using TMPro;

public class EnemyScript : MonoBehaviour
{
    public GameObject self;
    public int score;
    public ScoreTextDisplayer scoreTextDisplayer;
    public GameObject scoreDisplayer;
    private void Awake()
    {
        scoreDisplayer = GameObject.Find("ScoreTextObject");
        scoreTextDisplayer = scoreDisplayer.GetComponent<ScoreTextDisplayer>();
    }
    private void OnTriggerEnter(Collider other)
    {
       if (other.tag == "PlayerBullet")
        {
            self.SetActive(false);
            scoreTextDisplayer.scoreTotal += 1;
            scoreTextDisplayer.timeRemaining += 5;
            Destroy(self, 5f);
        }
        if (other.tag == "KillBox")
        {
            self.SetActive(false);
            Destroy(self, 5f);
        }
    }
}
