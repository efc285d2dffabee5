/*
 * Declares one hit callback for objects that can take damage.
 */
using UnityEngine;

    public interface IDamagable
    {
        void OnHit();
    }
