using UnityEngine;

public class SpeedDownPowerup : AbstractPowerup
{
    public float speedMultiplier = 2f;

    public override void ActivatePowerup(GameObject target)
    {
        // Divides moveSpeed on the first BallVelocity found by speedMultiplier. On expiry the
        // same value goes out with OnBallSpeedIncreased, which takes the ball back to its speed.
        FindAnyObjectByType<BallVelocity>().moveSpeed /= speedMultiplier;
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<Collider>().enabled = false;
        StartCoroutine(PowerupTimer());
    }

    public override void DeactivatePowerup()
    {
        EventManager.GameEvents.OnBallSpeedIncreased?.Invoke(speedMultiplier);
        base.DeactivatePowerup();
        Destroy(gameObject);
    }
}
