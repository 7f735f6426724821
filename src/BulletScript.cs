/*
 * Launches the object along its own forward direction at speed and destroys it after five seconds.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public Rigidbody selfRB;
    public float speed;
    public GameObject self;
    private void Start()
    {
        selfRB = GetComponent<Rigidbody>();

        selfRB.velocity += gameObject.transform.forward * speed;

        Destroy(self, 5f);
    }
}
