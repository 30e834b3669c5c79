using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class playerStats : MonoBehaviour
{
    public static playerStats pStats;

    public int currentLevel;
    public int currentXPAmount;
    public int[] toLevelUp;
    public int armor;
    public GameObject damageNumbers;
    public int damageBonus;
    public Transform playerTransform;
    public GameObject levelUpVfx;
    public bool addingXp;
    public float baseXP;

    private void Awake()
    {
        pStats = this;

        LevelXPSetUp();
    }


    //set up an exponentional curve equation to determine the xp needed to level up each time;
    private void LevelXPSetUp()
    {
        // Entry 0 is left as set. Each level i needs floor(baseXP * i^1.7), e.g. baseXP 10 and i 2
        // gives 32.
        for(int i = 1; i < toLevelUp.Length; i++)
        {
            toLevelUp[i] = Mathf.FloorToInt(baseXP* Mathf.Pow(i, 1.7f));
        }
    }

    void Update()
    {
        // Rises at most one level per frame, up to the last entry of toLevelUp, which the XP bar
        // also reads.
        if (currentLevel < toLevelUp.Length - 1 && currentXPAmount >= toLevelUp[currentLevel])
        {
            LevelUp(currentLevel + 1);
        }
    }

    /// <summary>
    /// Increases player level. Also has some experimental player stat equations for determining how much health / damage the player should get
    /// </summary>
    /// <param name="newLevel"></param>
    public void LevelUp(int newLevel)
    {
        AnalyticsEvent.LevelUp(newLevel);

        sfxController.sfxCon.SwitchTrack(2);
        // The XP bar starts from the old threshold, so it must be read before currentLevel
        // changes.
        UIManager.uiMan.xpBar.minValue = toLevelUp[currentLevel];
        currentLevel = newLevel;
        // Health gain grows with level, e.g. level 2 gives floor(37*2^1.1 + 2*2^1.2), which is 84.
        int hpSurge = Mathf.FloorToInt(37 * Mathf.Pow(currentLevel, 1.1f) + currentLevel * Mathf.Pow(currentLevel, 1.2f));
        playerHealthController.hp.SetMaxHealth(hpSurge);
        if (currentLevel != 1)
        {
            Instantiate(levelUpVfx, transform.position, Quaternion.Euler(Vector3.zero));
        }
        damageBonus = Mathf.FloorToInt(currentLevel * Mathf.Pow(currentLevel, 1.05f));
    }

    /// <summary>
    /// Allows for the addition of experience to the player. 
    /// </summary>
    /// <param name="experienceToAdd"></param>
    public void XPAdd(int experienceToAdd)
    {
        StartCoroutine(AddExperience(experienceToAdd));
    }


    //counts up to the amount of experience it is given by one for smaller numbers, and in chunks for larger amounts. 
    public IEnumerator AddExperience(int experienceToAdd)
    {
        addingXp = true;
        for (int i = 0; i < experienceToAdd; i++)
        {
            // Awards under 600 count up one per step. Larger ones add 50 per frame, so an amount
            // that is not a multiple of 50 is rounded up to the next 50.
            if (experienceToAdd < 600)
            {
                currentXPAmount += 1;
                yield return new WaitForSeconds(0.002f);
            }
            else
            {
                currentXPAmount += 50;
                i += 49;
                yield return new WaitForEndOfFrame();
            }
        }
        addingXp = false;
    }
}
