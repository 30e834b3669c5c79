/*
 * Handles a revive prompt. ShowRewardedAd hands HandleShowResult a finished result at once. When
 * the ad is not interstitial, the finished branch restores the player's full health, visibility,
 * state flags and stage music. Half a second later AfterAdTimer calls PauseEverything, relabels
 * the prompt and rewires the yes button to DestroyThis. Skipped and failed results only show a
 * status message. ReturnToTitle logs a declined offer and loads the title scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class adDisplay : MonoBehaviour
{
    public GameObject reviveVFX;
    public TextMeshProUGUI question;
    public GameObject yesButton;
    public GameObject noButton;
    bool adPlayed;
    public bool interstitialAd;

    void Start()
    {
        // Without a question text, the no button is left in whatever state the scene gives it.
        if (question != null)
        {
            question.text = "Watch an ad to live again! Start right where you left off.";
            noButton.SetActive(true);
        }
}

    /// <summary>
    /// Reports Finished directly, so the success path runs without the Advertisements API showing
    /// anything.
    /// </summary>
    public void ShowRewardedAd()
    {
        //I put this in here to kind of fake an ad to show how the game works
        HandleShowResult(ShowResult.Finished);
    }
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                //You finished the ad, the game now gets unpaused.
                AnalyticsEvent.AdComplete(true, null, null, null);

                Debug.Log("The ad was successfully shown.");

                // An interstitial ad skips the revive but still goes on to the post-ad prompt
                // below.
                if (!interstitialAd)
                {
                    playerHealthController.hp.playerCurrentHealth = playerHealthController.hp.playerMaxHealth;
                    playerStats.pStats.gameObject.SetActive(true);
                    UIManager.uiMan.statusValue.text = "Rise from your grave!";
                    UIManager.uiMan.statusText.SetActive(true);
                    Instantiate(reviveVFX, playerStats.pStats.gameObject.transform.position, Quaternion.Euler(Vector3.zero));
                    playerHealthController.hp.invincible = true;
                    playerHealthController.hp.dead = false;
                    // The music track is picked from the level entry for the current stage.
                    musicController.mcCon.SwitchTrack(levelManager.levelMan.levels[levelManager.levelMan.currentStage].musicTrack);
                    playerController.pCon.GetComponent<SpriteRenderer>().enabled = true;
                }

                adPlayed = true;

                StartCoroutine(AfterAdTimer());
                break;
            case ShowResult.Skipped:
                AnalyticsEvent.AdSkip(true, null, null, null);

                Debug.Log("The ad was skipped before reaching the end.");

                UIManager.uiMan.statusValue.text = "Ad skipped. Play again.";
                UIManager.uiMan.statusText.SetActive(true);

                break;
            case ShowResult.Failed:
                AnalyticsEvent.AdComplete(false, null, null, null);
                Debug.LogError("The ad failed to be shown.");


                //Ok, something went wrong.  Try again.
                UIManager.uiMan.statusValue.text = "Ad failed to play.  Return to Title Screen.";
                UIManager.uiMan.statusText.SetActive(true);
                break;
        }
    }

    public void ReturnToTitle()
    {
        AnalyticsEvent.AdOffer(false, null, null, null);
        SceneManager.LoadScene("titleScreen");
    }



    IEnumerator AfterAdTimer()
    {
        yield return new WaitForSeconds(.5f);
        // Swaps the prompt to a ready check after waiting half a second.
        gameEventManager.geMan.PauseEverything();
        question.text = "Ready?";
        yesButton.GetComponentInChildren<TextMeshProUGUI>().text = "Yes";
        noButton.SetActive(false);
        // Clearing the runtime listeners first means the next press only runs DestroyThis.
        yesButton.GetComponent<Button>().onClick.RemoveAllListeners();
        yesButton.GetComponent<Button>().onClick.AddListener(DestroyThis);
        yield return new WaitForSeconds(1.0f);
    }

    public void DestroyThis()
    {
        // Removes the object two levels up the hierarchy, taking this prompt with it.
        Destroy(transform.parent.parent.gameObject);
    }
    
}
