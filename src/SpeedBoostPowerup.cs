using UnityEngine;

public class SpeedBoostPowerup : AbstractPowerup
{
    public float speedMultiplier = 2f;

    public override void ActivatePowerup(GameObject target)
    {
        // Multiplies moveSpeed on the first BallVelocity found by speedMultiplier. On expiry the
        // same value goes out with OnBallSpeedDecreased, which takes the ball back to its speed.
        FindAnyObjectByType<BallVelocity>().moveSpeed *= speedMultiplier;
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<Collider>().enabled = false;
        StartCoroutine(PowerupTimer());
    }

    public override void DeactivatePowerup()
    {
        EventManager.GameEvents.OnBallSpeedDecreased?.Invoke(speedMultiplier);
        base.DeactivatePowerup();
        Destroy(gameObject);
    }
}
