using UnityEngine;
using System.Collections;

/// <summary>
/// Base of every power-up: ActivatePowerup applies the effect to the target, and PowerupTimer
/// calls DeactivatePowerup once the duration has passed, where the subclass undoes it.
/// </summary>
public abstract class AbstractPowerup : MonoBehaviour
{
    [Header("Duration")]
    [SerializeField] private float duration = 5f;

    public abstract void ActivatePowerup(GameObject target);

    public virtual void DeactivatePowerup()
    {
        Debug.Log($"{GetType().Name} ended");
    }

    /// <summary>
    /// Counts scaled time, so the power-up lasts longer while Time.timeScale is 0.
    /// </summary>
    protected IEnumerator PowerupTimer()
    {
        yield return new WaitForSeconds(duration);
        DeactivatePowerup();
    }
}
