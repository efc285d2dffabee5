using UnityEngine;

public class SpeedDownPowerup : AbstractPowerup
{
    public float speedMultiplier = 2f;

    public override void ActivatePowerup(GameObject target)
    {
        // Writes speedMultiplier directly into moveSpeed on the first BallVelocity found. On
        // expiry the same value goes out with OnBallSpeedIncreased.
        FindAnyObjectByType<BallVelocity>().moveSpeed = speedMultiplier;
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
