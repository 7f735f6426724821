/*
 * Toggles pause with Escape; the game starts frozen at time scale zero.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject pauseMenu;

    public bool david = false;
    void Start()
    {
        Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // First press: david is false, so the menu hides, then david becomes true and time
            // scale becomes 1.
            pauseMenu.SetActive(david);
            david = !david;
            Time.timeScale = Convert.ToSingle(david);
        }
    }
}
