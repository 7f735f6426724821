/*
 * Moves the enemy straight toward the object named Player, covering speed units per second of
 * frame time.
 */
using UnityEngine;

public class EnemyMoveScript : MonoBehaviour
{
    public float speed = 1;
    private GameObject player;
    private Transform target;

    private void Awake()
    {
        player = GameObject.Find("Player");
        target = player.transform;
        // Each enemy's Awake puts the player at the origin; the spawner restores the position
        // afterward.
        target.transform.position = new Vector3(0, 0, 0);
    }
    private void Update()
    {
        var step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target.position, step);
        
    }
}
