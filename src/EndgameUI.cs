/*
 * Swaps the game panel for the win or lose panel when OnGameWon or OnGameLost fires, freezing time
 * and muffling audio through the low-pass filter. Its public methods undo this and raise the
 * follow-up events. Two keys raise the same win and lose events directly and flash a cheat panel
 * with a sound.
 */
using UnityEngine;
using System.Collections;

public class EndgameUI : MonoBehaviour
{
    [Header("Panels")]
    [SerializeField] private GameObject winPanel;
    [SerializeField] private GameObject losePanel;
    [SerializeField] private GameObject mainMenuPanel;
    [SerializeField] private GameObject gamePanel;
    [Header("Cheats")]
    [SerializeField] private KeyCode loseKey = KeyCode.O;
    [SerializeField] private KeyCode winKey = KeyCode.P;
    [SerializeField] private AudioClip cheatSFX;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private GameObject cheatPanel;
    [SerializeField] private AudioLowPassFilter lowPassFilter;

    private void OnWin()
    {
        gamePanel.SetActive(false);
        winPanel.SetActive(true);
        // A timeScale of 0 halts physics and scaled-time updates until NextLevel or Retry sets it
        // back to 1.
        Time.timeScale = 0f;
        lowPassFilter.enabled = true;
    }

    private void OnLose()
    {
        gamePanel.SetActive(false);
        losePanel.SetActive(true);
        Time.timeScale = 0f;
        lowPassFilter.enabled = true;
    }

    public void NextLevel()
    {
        gamePanel.SetActive(true);
        winPanel.SetActive(false);
        // The event is raised before timeScale returns to 1, so its listeners still run with time
        // frozen.
        EventManager.UIEvents.OnNextLevelUnlocked?.Invoke();
        Time.timeScale = 1f;
        lowPassFilter.enabled = false;
    }

    public void Retry()
    {
        gamePanel.SetActive(true);
        losePanel.SetActive(false);
        // Same order as NextLevel: OnRestartLevel listeners run while time is still frozen.
        EventManager.UIEvents.OnRestartLevel?.Invoke();
        Time.timeScale = 1f;
        lowPassFilter.enabled = false;
    }

    public void MainMenu()
    {
        winPanel.SetActive(false);
        losePanel.SetActive(false);
        mainMenuPanel.SetActive(true);
        lowPassFilter.enabled = false;
        // Time stays frozen and the game panel stays hidden here, so whatever leaves the main menu
        // has to restore both.
        Time.timeScale = 0f;
    }

    private void Update()
    {
        if (Input.GetKeyDown(loseKey))
        {
            StartCoroutine(CheatLose());
            // The event reaches every subscriber, so a cheat loss runs the same handlers as a real
            // one, including OnLose in this class.
            EventManager.UIEvents.OnGameLost?.Invoke();
        }
        if (Input.GetKeyDown(winKey))
        {
            StartCoroutine(CheatWin());
            EventManager.UIEvents.OnGameWon?.Invoke();
        }
    }

    private IEnumerator CheatWin()
    {
        cheatPanel.SetActive(true);
        audioSource.PlayOneShot(cheatSFX);
        yield return new WaitForSeconds(2f);
        cheatPanel.SetActive(false);
    }

    private IEnumerator CheatLose()
    {
        cheatPanel.SetActive(true);
        audioSource.PlayOneShot(cheatSFX);
        yield return new WaitForSeconds(2f);
        cheatPanel.SetActive(false);
    }

    void OnEnable()
    {
        EventManager.UIEvents.OnGameLost += OnLose;
        EventManager.UIEvents.OnGameWon += OnWin;
    }

    void OnDisable()
    {
        EventManager.UIEvents.OnGameLost -= OnLose;
        EventManager.UIEvents.OnGameWon -= OnWin;
    }
}
