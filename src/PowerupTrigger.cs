/*
 * When an object on layer 10 touches this one, by trigger or by collision, calls that object's
 * AbstractPowerup.ActivatePowerup with parentGameObject as the target.
 */
using UnityEngine;

public class PowerupTrigger : MonoBehaviour
{
    [SerializeField] private GameObject parentGameObject;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 10)
        {
            other.GetComponent<AbstractPowerup>().ActivatePowerup(parentGameObject);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.layer == 10)
        {
            Debug.Log("Collision");
            other.gameObject.GetComponent<AbstractPowerup>().ActivatePowerup(parentGameObject);
        }
    }
}
