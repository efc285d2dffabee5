/*
 * Tracks lives from 1 to 3 and shows them as the first three icons in playerLifeList, hiding the
 * Image of every icon past the current count. OnLifeLost removes a life, while Start and
 * OnInitializeLevel reset the count to 3. Losing the last life raises OnGameLost instead of going
 * below 1. Every add or remove first shakes the active icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLife : MonoBehaviour
{
    [SerializeField] private List<GameObject> playerLifeList = new List<GameObject>();

    private readonly int maxPlayerLifes = 3;
    private readonly int minPlayerLifes = 1;
    private int currentPlayerLifes;

    void Start()
    {
        RestartLives();
    }

    private void InitLifeIconsCheck()
    {
        foreach (GameObject lifeIcon in playerLifeList)
        {
            lifeIcon.SetActive(true);
            // Icons are re-enabled both as objects and as Images, because AdjustPlayerLifeUI hides
            // them only by disabling the Image.
            lifeIcon.GetComponent<Image>().enabled = true;
        }
    }

    private void RestartLives()
    {
        currentPlayerLifes = maxPlayerLifes;
        InitLifeIconsCheck();
        AdjustPlayerLifeUI();
    }

    public void AdjustPlayerLifeUI()
    {
        // Indexes 0 to 2 are used, so the list needs at least three entries; inside this range
        // check the default case is never reached.
        if (currentPlayerLifes >= minPlayerLifes && currentPlayerLifes <= maxPlayerLifes)
        {
            switch (currentPlayerLifes)
            {
                default:
                    break;
                case 1:
                    {
                        playerLifeList[0].GetComponent<Image>().enabled = true;
                        playerLifeList[1].GetComponent<Image>().enabled = false;
                        playerLifeList[2].GetComponent<Image>().enabled = false;
                        break;
                    }
                case 2:
                    {
                        playerLifeList[0].GetComponent<Image>().enabled = true;
                        playerLifeList[1].GetComponent<Image>().enabled = true;
                        playerLifeList[2].GetComponent<Image>().enabled = false;
                        break;
                    }
                case 3:
                    {
                        playerLifeList[0].GetComponent<Image>().enabled = true;
                        playerLifeList[1].GetComponent<Image>().enabled = true;
                        playerLifeList[2].GetComponent<Image>().enabled = true;
                        break;
                    }
            }
        }
    }

    public void AddPlayerLife()
    {
        // The shake runs before the check, so it also plays when lives are already at max.
        LifeImageAnimation();

        if (currentPlayerLifes < maxPlayerLifes)
        {
            currentPlayerLifes++;
            AdjustPlayerLifeUI();
        }
        else print("Player is already at max lifes!");
    }

    [ContextMenu("RemoveLife")]
    public void SubstractPlayerLife()
    {
        LifeImageAnimation();

        // Example: from 3 a loss lowers the count to 2 and hides the third icon. At 1 the count
        // stays, the last icon stays shown and OnGameLost is raised.
        if (currentPlayerLifes > minPlayerLifes)
        {
            currentPlayerLifes--;
            AdjustPlayerLifeUI();
        }
        else
        {
            Debug.Log("Player Lost");
            EventManager.UIEvents.OnGameLost?.Invoke();
        }
    }

    private void LifeImageAnimation()
    {
        for (int i = 0; i < playerLifeList.Count; i++)
        {
            // This tests whether the GameObject is active, not the Image, so icons hidden by
            // AdjustPlayerLifeUI still shake.
            if (playerLifeList[i].activeInHierarchy == true)
            {
                playerLifeList[i].transform.ShakeScaleAnimation(0.5f, 0.2f, 10, 2f);
            }
        }
    }

    void OnEnable()
    {
        EventManager.UIEvents.OnLifeLost += SubstractPlayerLife;
        EventManager.GameEvents.OnInitializeLevel += RestartLives;
    }

    void OnDisable()
    {
        EventManager.UIEvents.OnLifeLost -= SubstractPlayerLife;
        EventManager.GameEvents.OnInitializeLevel -= RestartLives;
    }
}
