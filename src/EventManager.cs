/*
 * Groups static Action delegates into game events and UI events, so that publishers and
 * subscribers can talk to each other without holding references. A subscriber adds its handler
 * when it becomes active and removes it when it stops. A field with no subscribers is null, so
 * invoking it directly throws.
 */
using System;
using UnityEngine;

public static class EventManager
{
    public class GameEvents
    {
        //Objects
        public static Action<GameObject> OnObjectHit; 
        public static Action OnObjectDestroyed;
        /// <summary>
        /// PlatformSize reads the two floats as the target size and the animation speed.
        /// </summary>
        public static Action<float,float> OnPlatformSizeChange;
        
        //Ball
        public static Action<float> OnBallSpeedIncreased;
        public static Action<float> OnBallSpeedDecreased;
        public static Action<bool> OnExplosionTrigger;
        
        //GameManager
        public static Action OnInitializeLevel;
        public static Action OnCountdownEnded;
        public static Action<float> OnLifeLost;
        public static Action<Vector3> OnPowerUpSpawn;
    }

    public class UIEvents
    {
        //UI
        public static Action<int> OnUpdateScore;
        public static Action OnLoadingStart;
        public static Action OnLoadingEnded;
        /// <summary>
        /// This delegate is separate from GameEvents.OnLifeLost, so it needs its own subscribers.
        /// </summary>
        public static Action OnLifeLost;
        public static Action OnGameLost;
        public static Action OnGameWon;
        public static Action OnRestartLevel;
        public static Action OnNextLevelUnlocked;
    }
}
