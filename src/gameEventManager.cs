/*
 * Acts as the scene-wide hub reached through geMan. Awake loads the one-shot event IDs, and Start
 * restores stage, level, XP and coins when a save exists. Save writes all of these back to
 * PlayerPrefs together. The manager also owns the pause flag, a range check against the player,
 * and coroutines for coin bursts and the faded stage teleport. Its Start reads other managers'
 * singletons, so those must be set in their Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the pause flag, the one-shot event flags and the save, and spawns shared effects.
/// </summary>
public class gameEventManager : MonoBehaviour
{
    public static gameEventManager geMan;
    public GameObject itemPickUpVFX;
    public GameObject enemyDeathEffect;
    public GameObject hpDrop;
    public GameObject dustBurst;
    public GameObject coin;
    public GameObject floatingNumber;
    public bool pauseToggle;
    public float playerRange = 10;
    /// <summary>
    /// Event IDs are kept in the order they were set and saved as a comma list such as "3,7,12".
    /// </summary>
    private List<int> events = new List<int>();

    void Awake()
    {
        geMan = this;
        // Events are read back here so every Start can already check them.
        string saved = PlayerPrefs.GetString("events", "");
        // An empty save splits into one empty string, which is skipped. Any other entry must parse
        // as an int or Parse throws.
        foreach (string id in saved.Split(','))
        {
            if (id != "")
            {
                events.Add(int.Parse(id));
            }
        }
    }

    void Start()
    {
        // currentStage marks that a save exists, since Save always writes every key together.
        if (PlayerPrefs.HasKey("currentStage"))
        {
            levelManager.levelMan.currentStage = PlayerPrefs.GetInt("currentStage");
            int savedLevel = PlayerPrefs.GetInt("playerLevel");
            // LevelUp is called with each next level. With level 1 and a saved 4, it calls
            // LevelUp(2), (3) and (4) until currentLevel reaches savedLevel.
            while (playerStats.pStats.currentLevel < savedLevel)
            {
                playerStats.pStats.LevelUp(playerStats.pStats.currentLevel + 1);
            }
            // XP is written after the levels are replayed, so the saved amount is final whatever
            // LevelUp changed.
            playerStats.pStats.currentXPAmount = PlayerPrefs.GetInt("playerXP");
            statTracker.st.coins = PlayerPrefs.GetInt("coins");
        }
    }

    public void PauseEverything()
    {
        pauseToggle = !pauseToggle;
    }

    public bool EventChecker(int id)
    {
        return events.Contains(id);
    }

    public void EventSetter(int id)
    {
        // A duplicate is ignored, so each ID is saved once.
        if (!events.Contains(id))
        {
            events.Add(id);
        }
    }

    public void Save()
    {
        PlayerPrefs.SetString("events", string.Join(",", events));
        PlayerPrefs.SetInt("currentStage", levelManager.levelMan.currentStage);
        PlayerPrefs.SetInt("playerLevel", playerStats.pStats.currentLevel);
        PlayerPrefs.SetInt("playerXP", playerStats.pStats.currentXPAmount);
        PlayerPrefs.SetInt("coins", statTracker.st.coins);
        PlayerPrefs.Save();
    }

    public bool PlayerInRange(Vector3 position)
    {
        // The range is inclusive: at the default of 10, a point exactly 10 units away counts.
        return Vector3.Distance(playerController.pCon.transform.position, position) <= playerRange;
    }

    public IEnumerator CoinSpawn(Vector3 position, int count, float delay)
    {
        for (int i = 0; i < count; i++)
        {
            // Each coin lands up to one unit off in x and y. The wait also follows the last coin,
            // so 3 coins with a 0.2 delay take about 0.6 seconds.
            Instantiate(coin, position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0), Quaternion.Euler(Vector3.zero));
            yield return new WaitForSeconds(delay);
        }
    }

    public IEnumerator TeleportToStage()
    {
        // The fade runs on this manager: the prompt that starts it is gone before it ends.
        StartCoroutine(Teleport());
        yield break;
    }

    IEnumerator Teleport()
    {
        // The screen goes black, stage 0 is selected while it is hidden, and the screen fades back
        // before the game is unpaused.
        screenFader fader = FindObjectOfType<screenFader>();
        yield return StartCoroutine(fader.FadeToBlack());
        levelManager.levelMan.StageSelector(0);
        yield return StartCoroutine(fader.FadeToClear());
        pauseToggle = false;
    }

    public void XPFloatingNumbers(int xp)
    {
        GameObject number = Instantiate(floatingNumber, playerController.pCon.transform.position + Vector3.up, Quaternion.Euler(Vector3.zero));
        floatingNumbers fn = number.GetComponent<floatingNumbers>();
        fn.optionalText = "XP +";
        fn.damageNumber = xp;
        fn.displayNumber.color = new Color(255, 255, 0);
    }
}
