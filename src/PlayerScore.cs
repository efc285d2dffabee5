/*
 * Keeps the score and the best score. OnUpdateScore adds points to targetScore, and a coroutine
 * counts the shown score up to it over animationSpeed seconds. After that, any new best is saved
 * to PlayerPrefs under Highscore. On OnGameLost the final and best scores go to their texts, and
 * then the score is reset to 0.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class PlayerScore : MonoBehaviour
{
    private int currentScore = 0;
    private int currentHighscore;
    private int newHighscore;
    private int targetScore;
    [SerializeField] private TextMeshProUGUI scoreUI;
    [SerializeField] private TextMeshProUGUI finalScoreUI;
    [SerializeField] private TextMeshProUGUI highScoreUI;
    [Header("Animation")]
    private float maxSizeRatio = 1.2f;
    private float originalSizeRatio = 1f;
    private readonly float animationSpeed = 0.2f;
    void Start()
    {
        // sets initial highscore
        currentHighscore = PlayerPrefs.GetInt("Highscore", 0);
        scoreUI.text = currentScore.ToString();
        print("Current highscore is " + currentHighscore);
    }

    public void AddScore(int addedScore)
    {
        targetScore += addedScore;
        // Each call starts its own count-up. All of them read targetScore every frame, so
        // overlapping ones all end on the latest total.
        StartCoroutine(AnimateScore());
    }

    IEnumerator AnimateScore()
    {
        float timeElapsed = 0f;
        int startScore = currentScore;

        while (timeElapsed < animationSpeed)
        {
            timeElapsed += Time.deltaTime;
            // Lerp clamps its factor to 1. For example, counting from 0 toward 256, the text shows
            // 128 halfway through the 0.2 seconds.
            currentScore = Mathf.FloorToInt(Mathf.Lerp(startScore, targetScore, timeElapsed / animationSpeed));

            scoreUI.text = currentScore.ToString();
            scoreUI.transform.IncreaseSizeAnimation(maxSizeRatio, animationSpeed, originalSizeRatio, animationSpeed);
            yield return null;
        }
        
        currentScore = targetScore;
        scoreUI.text = currentScore.ToString();
        // Checked once the count-up has reached targetScore, so the saved high score is the real
        // best.
        CheckIfLastScoreAfterDeathIsHighscore();
    }

    public void CheckIfLastScoreAfterDeathIsHighscore()
    {
        if (currentScore > currentHighscore)
        {
            // PlayerPrefs.Save writes the new best to disk at once rather than waiting for the
            // application to quit.
            newHighscore = currentScore;
            currentHighscore = newHighscore;
            PlayerPrefs.SetInt("Highscore", newHighscore);
            PlayerPrefs.Save();
            print("Congrats , you have a new highscore of " + newHighscore);
        }
    }
    private void ResetScore()
    {
        targetScore = 0;
        currentScore = 0;
        scoreUI.text = currentScore.ToString();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Q adds 256 points through the same path as OnUpdateScore.
            AddScore(256);
        }
    }

    private void DisplayFinalScore()
    {
        // A count-up still running is cut short, so the final score is saved and shown in full.
        currentScore = targetScore;
        CheckIfLastScoreAfterDeathIsHighscore();
        finalScoreUI.text = $"Score: {currentScore}";
        highScoreUI.text = $"High Score: {currentHighscore}";
    }

    void OnEnable()
    {
        EventManager.UIEvents.OnUpdateScore += AddScore;
        EventManager.UIEvents.OnGameLost += DisplayFinalScore;
        // Handlers run in the order they were added, so the final score is shown before ResetScore
        // sets it to 0.
        EventManager.UIEvents.OnGameLost += ResetScore;
    }

    void OnDisable()
    {
        EventManager.UIEvents.OnUpdateScore -= AddScore;
        EventManager.UIEvents.OnGameLost -= DisplayFinalScore;
        EventManager.UIEvents.OnGameLost -= ResetScore;

    }
}
