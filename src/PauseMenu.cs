/*
 * Pauses and resumes play from a key or from public calls. Each switch swaps the pause and game
 * panels, toggles the low-pass filter and sets Time.timeScale to 0 or 1. Three slider values are
 * passed on to the audio mixer.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private GameObject pauseMenuPanel;
    [SerializeField] private GameObject gamePanel;
    [SerializeField] private KeyCode toggleKey = KeyCode.Escape;
    [Header("Audio")]
    [SerializeField] private AudioMixer audioMixer;
    [SerializeField] private AudioLowPassFilter lowPassFilter;
    [SerializeField] private Slider masterSlider;
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider sfxSlider;

    private void Update()
    {
        // The key does nothing while neither the game nor the pause panel shows, such as on the
        // end screens and the main menu, so it cannot resume time behind them.
        if (Input.GetKeyDown(toggleKey) && (gamePanel.activeInHierarchy || pauseMenuPanel.activeInHierarchy))
        {
            // The pause panel's state picks the direction, so the same key both opens and closes
            // the menu.
            if (pauseMenuPanel.activeInHierarchy == false) Pause();
            else Unpause();
        }
    }

    public void Pause()
    {
        pauseMenuPanel.SetActive(true);
        gamePanel.SetActive(false);
        lowPassFilter.enabled = true;
        Time.timeScale = 0f;
    }

    public void Unpause()
    {
        pauseMenuPanel.SetActive(false);
        gamePanel.SetActive(true);
        lowPassFilter.enabled = false;
        Time.timeScale = 1f;
    }

    public void SetMaster()
    {
        // The slider value goes to the exposed mixer parameter unchanged, so the slider's range
        // has to match that parameter's unit. SetFloat returns false if no parameter of that name
        // is exposed.
        audioMixer.SetFloat("Master", masterSlider.value);
    }

    public void SetMusic()
    {
        audioMixer.SetFloat("Music", musicSlider.value);
    }

    public void SetSFX()
    {
        audioMixer.SetFloat("SFX", sfxSlider.value);
    }
}
