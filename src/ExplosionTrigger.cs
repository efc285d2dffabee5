/*
 * A powerup that raises OnExplosionTrigger with true on pickup and false on expiry, ignoring the
 * target. It hides itself while PowerupTimer runs and then destroys itself.
 */
using UnityEngine;
public class ExplosionTrigger : AbstractPowerup
{

    public override void ActivatePowerup(GameObject target)
    {
        EventManager.GameEvents.OnExplosionTrigger?.Invoke(true);
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<Collider>().enabled = false;
        StartCoroutine(PowerupTimer());
    }

    public override void DeactivatePowerup()
    {
        EventManager.GameEvents.OnExplosionTrigger?.Invoke(false);
        base.DeactivatePowerup();
        Destroy(gameObject);
    }
}
