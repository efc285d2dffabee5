/*
 * Sends a powerup sideways at moveSpeed, left or right at random, and holds it at that speed. The
 * rigidbody's cap keeps it from going faster, and Update raises it back when it slows.
 */
using UnityEngine;

public class PowerUpMovement : MonoBehaviour
{
    [Header("PowerUp Settings")]
    public float moveSpeed;

    [HideInInspector]
    private Rigidbody rb;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        SetStartVelocity();
    }

    public void SetStartVelocity()
    {
        // Caps the body's speed at moveSpeed, so collisions cannot push it faster.
        rb.maxLinearVelocity = moveSpeed;

        // Integer Range excludes the upper bound, so side is 0 or 1 with even chance.
        int side = Random.Range(0, 2);

        Debug.Log(side);

        if (side == 0)
        {
            Debug.Log("Moving Right");
            SetVelocity(new Vector3(moveSpeed, 0));
        }
        else
        {
            Debug.Log("Moving Left");
            SetVelocity(new Vector3(-moveSpeed, 0));
        }
    }

    void Update()
    {
        // Below moveSpeed, the velocity is set back to moveSpeed in its own direction, while zero
        // velocity stays zero.
        if (rb.linearVelocity.magnitude < moveSpeed)
        {
            SetVelocity(rb.linearVelocity.normalized * moveSpeed);
        }
    }

    private void SetVelocity(Vector3 velocity)
    {
        rb.linearVelocity = velocity;
    }
}
