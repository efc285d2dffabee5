/*
 * A powerup that animates the target's transform to size at speed and hides its own mesh and
 * collider while PowerupTimer runs. DeactivatePowerup animates the size back to 1 and destroys the
 * powerup.
 */
using UnityEngine;
using Other;

public class ExpandPaddle : AbstractPowerup
{
    [SerializeField] private float size;
    [SerializeField] private float speed;
    [SerializeField] private Platform platform;

    private Transform targetTransform;
    
    public override void ActivatePowerup(GameObject target)
    {
        targetTransform = target.GetComponent<Transform>();
        targetTransform.ChangeSizeAnimation(size, speed);
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<Collider>().enabled = false;
        StartCoroutine(PowerupTimer());
    }

    public override void DeactivatePowerup()
    {
        targetTransform.ChangeSizeAnimation(1f, speed);
        base.DeactivatePowerup();
        Destroy(gameObject);
    }
}
