using UnityEngine;

/// <summary>
/// The ball's speed: launches it along startDirection when the countdown ends, keeps a moving ball
/// at moveSpeed, and scales moveSpeed on the ball speed events.
/// </summary>
public class BallVelocity : MonoBehaviour
{
    public float moveSpeed = 10f;
    [SerializeField] private Vector3 startDirection = new Vector3(1f, 0f, 1f);

    private Rigidbody rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void Launch()
    {
        rb.linearVelocity = startDirection.normalized * moveSpeed;
    }

    private void Update()
    {
        // Only the speed is kept; the direction stays as the collisions left it.
        if (rb.linearVelocity != Vector3.zero)
        {
            rb.linearVelocity = rb.linearVelocity.normalized * moveSpeed;
        }
    }

    private void IncreaseSpeed(float multiplier)
    {
        moveSpeed *= multiplier;
    }

    private void DecreaseSpeed(float multiplier)
    {
        moveSpeed /= multiplier;
    }

    void OnEnable()
    {
        EventManager.GameEvents.OnCountdownEnded += Launch;
        EventManager.GameEvents.OnBallSpeedIncreased += IncreaseSpeed;
        EventManager.GameEvents.OnBallSpeedDecreased += DecreaseSpeed;
    }

    void OnDisable()
    {
        EventManager.GameEvents.OnCountdownEnded -= Launch;
        EventManager.GameEvents.OnBallSpeedIncreased -= IncreaseSpeed;
        EventManager.GameEvents.OnBallSpeedDecreased -= DecreaseSpeed;
    }
}
