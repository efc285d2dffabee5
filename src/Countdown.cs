/*
 * Runs a 3-2-1 countdown when OnLoadingEnded fires. Each number is shown, pulsed in size and
 * ticked with countdownSound, one second apart. Then OnCountdownEnded is raised, the text is
 * hidden and a higher tick plays. The subscription is held only while the component is enabled.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class Countdown : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private TextMeshProUGUI countdownText;
    [Header("Animation")]
    private float maxSizeRatio = 1.4f;
    private float originalSizeRatio = 1f;
    private readonly float animationSpeed = 0.2f;
    [Header("SFX")]
    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip countdownSound;

    private void StartCountdown()
    {
        StartCoroutine(CountdownRoutine());
    }

    IEnumerator CountdownRoutine()
    {

        countdownText.gameObject.SetActive(true);
        countdownText.text = "3";
        countdownText.transform.IncreaseSizeAnimation(maxSizeRatio, animationSpeed, originalSizeRatio, animationSpeed);
        source.PlayOneShot(countdownSound);
        // The waits count scaled time, so the countdown stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(1f);

        countdownText.text = "2";
        countdownText.transform.IncreaseSizeAnimation(maxSizeRatio, animationSpeed, originalSizeRatio, animationSpeed);
        source.PlayOneShot(countdownSound);
        yield return new WaitForSeconds(1f);

        countdownText.text = "1";
        countdownText.transform.IncreaseSizeAnimation(maxSizeRatio, animationSpeed, originalSizeRatio, animationSpeed);
        source.PlayOneShot(countdownSound);
        yield return new WaitForSeconds(1f);

        EventManager.GameEvents.OnCountdownEnded?.Invoke();

        countdownText.gameObject.SetActive(false);

        // Pitch belongs to the source, so it stays at 1.5 for half a second while the final tick
        // plays, then returns to 1 for later ticks.
        source.pitch = 1.5f;
        source.PlayOneShot(countdownSound);
        yield return new WaitForSeconds(0.5f);
        source.pitch = 1f;
    }

    void OnEnable()
    {
        EventManager.UIEvents.OnLoadingEnded += StartCountdown;
    }

    void OnDisable()
    {
        EventManager.UIEvents.OnLoadingEnded -= StartCountdown;
    }
}
