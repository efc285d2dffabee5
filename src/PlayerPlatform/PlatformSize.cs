/*
 * Resizes one of two platform transforms when a platform-size event is raised, then calls the size
 * animation again with 1 after two seconds. The handler is attached only while the component is
 * enabled. The platform field picks which transform is animated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Other;

namespace PlayerPlatform
{
    public class PlatformSize : MonoBehaviour
    {
        public Platform platform;

        [SerializeField] private Transform leftPlatformTransform,
            rightPlatformTransform,
            leftPlatformOriginalTransform,
            rightPlatformOriginalTransform;

        private void Start()
        {
            if (leftPlatformTransform != null)
            {
                // The original fields get the same Transform reference rather than a copy of its
                // scale, so they follow any later changes.
                leftPlatformOriginalTransform = leftPlatformTransform;
                Debug.Log($"left platform original size {leftPlatformOriginalTransform.localScale}");
            }

            if (rightPlatformTransform != null)
            {
                rightPlatformOriginalTransform = rightPlatformTransform;
                Debug.Log($"right platform original size {rightPlatformOriginalTransform.localScale}");
            }
        }

        private void ResizePlatform(float size, float speed)
        {
            Transform platformTransform = platform == Platform.left ? leftPlatformTransform : rightPlatformTransform;

            if (platformTransform != null)
            {
                platformTransform.ChangeSizeAnimation(size, speed);
            }

            // Each event schedules its own restore, so a second resize within two seconds is
            // undone by the first one's timer.
            StartCoroutine(ReturnToOriginalSize(platformTransform, speed));
        }

        private IEnumerator ReturnToOriginalSize(Transform platformTransform, float speed)
        {
            // A realtime wait ignores Time.timeScale, so the restore still happens while the game
            // is paused or slowed.
            yield return new WaitForSecondsRealtime(2);
            platformTransform.ChangeSizeAnimation(1, speed);
        }

        private void OnEnable()
        {
            EventManager.GameEvents.OnPlatformSizeChange += ResizePlatform;
        }

        private void OnDisable()
        {
            EventManager.GameEvents.OnPlatformSizeChange -= ResizePlatform;
        }
    }
}
