/*
 * Spawns a batch of 500 enemies at random points in a 1000 by 1000 area at height 20, then repeats
 * every five seconds indefinitely.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySummon : MonoBehaviour
{
    public GameObject enemy;
    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SummonCoroutine());
    }

    IEnumerator SummonCoroutine()
    {
        while (true)
        {
           
            for (int i = 0; i < 500; i++)
            {
                var summonPoint = new Vector3(Random.Range(-500f, 500f), 20, Random.Range(-500f, 500f));
                var playerPos = player.transform.position;
                Instantiate(enemy, summonPoint, Quaternion.identity);
                // Enemy Awake moves the player to the origin during Instantiate, so this puts the
                // player back.
                player.transform.position = playerPos;
            }

            yield return new WaitForSeconds(5);
        }
    }
}
