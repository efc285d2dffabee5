/*
 * A powerup that scales the target's transform toward size at speed, then hides its own mesh and
 * collider while PowerupTimer runs. When deactivated it scales the target back toward 1 and
 * destroys itself.
 */
using UnityEngine;

public class ShrinkPaddle : AbstractPowerup
{
    [SerializeField] private float size;
    [SerializeField] private float speed;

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

    private void OnTriggerEnter(Collider other)
    {

    }

}
