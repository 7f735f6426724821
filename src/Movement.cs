/*
 * First-person player control: each frame it applies WASD movement along the character's axes,
 * mouse look, a grounded jump, a crouch and a reset key. Crouch reads the character position
 * cached by xyzSet, which runs later in the same Update, so it uses the previous frame's values.
 * Sprint sets speed to sprintSpeed when LeftControl is pressed and back to baseSpeed when it is
 * released.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public Camera playerCamera;
    public float lookSpeed = 2.0f;
    public float lookXLimit = 45.0f;
    public float rotationX;
    public float speed;

    public GameObject character;
    public float baseSpeed;
    public float sprintSpeed;
    public Vector3 down;
    public bool isGrounded;
    public Rigidbody rb;

    public float x;
    public float y;
    public float z;

    void Start()
    {
        Cursor.visible = false;
        speed = baseSpeed;
        transform.TransformDirection(Vector3.down);
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        Move();
        Look();
        Jump();
        Crouch();
        xyzSet();
        PlayerReset();
    }

    void Move()
    {
        if (Input.GetKey(KeyCode.D))
        {
            // Moves this object but along the character's axes, scaled by frame time so speed is
            // in units per second.
            transform.position += (character.transform.right * speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.A))
        {
            transform.position += (character.transform.right * -1 * speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.W))
        {
            transform.position += (character.transform.forward * speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.S))
        {
            transform.position += (character.transform.forward * -1 * speed * Time.deltaTime);
        }
        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            speed = sprintSpeed;
        }
        if (Input.GetKeyUp(KeyCode.LeftControl))
        {
            speed = baseSpeed;
        }
    }
    void Look()
    {
        rotationX += -Input.GetAxis("Mouse Y") * lookSpeed;
        // Pitch is clamped, e.g. with lookXLimit 45 an accumulated 60 becomes 45, so the camera
        // cannot flip over.
        rotationX = Mathf.Clamp(rotationX, -lookXLimit, lookXLimit);
        playerCamera.transform.localRotation = Quaternion.Euler(rotationX, 0, 0);
        // Yaw turns the whole body, while pitch turns only the camera.
        transform.rotation *= Quaternion.Euler(0, Input.GetAxis("Mouse X") * lookSpeed, 0);
    }

    void Jump()
    {
        // Grounded means something lies within 2 units straight below this object's position.
        if (Physics.Raycast(transform.position, Vector3.down, 2f))
        {
            isGrounded = true;
        }
        if (!Physics.Raycast(transform.position, Vector3.down, 2f))
        {
            isGrounded = false;
        }
        if (isGrounded == true)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // Replaces the whole velocity, so any horizontal physics motion is dropped at
                // takeoff.
                rb.velocity = new Vector3(0,10,0);
            }
        }
    }

    void Crouch()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            character.transform.localScale = new Vector3(1, 0.6f, 1);
            // Lowers the character by 0.4 to match the shrunk height; releasing the key raises it
            // by the same amount.
            character.transform.position = new Vector3(x, y - 0.4f, z);
        }
        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            character.transform.localScale = new Vector3(1, 1, 1);
            character.transform.position = new Vector3(x, y + 0.4f, z);
        }
    }

    void xyzSet()
    {
        x = character.transform.position.x;
        y = character.transform.position.y;
        z = character.transform.position.z;
    }

    void PlayerReset()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            character.transform.position = new Vector3(0,1.5f,0);
        }
    }
}
