/*
 * Fires one bolt from the wand's position and rotation per left click, with a sound, only while
 * time is not frozen.
 */
using UnityEngine;

public class Shoot : MonoBehaviour
{
    public GameObject bolt;
    public Transform wand;
    public AudioSource zap;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0) && Time.timeScale > 0)
        {
            Instantiate(bolt, wand.position, wand.rotation);
            zap.Play();
        }
    }
}
