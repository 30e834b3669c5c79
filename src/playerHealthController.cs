/*
 * Tracks the player's hit points and handles damage, healing, health pickups and death.
 * PlayerDamaged subtracts playerStats' armor, then starts a flash cycle that Update drives through
 * flashCounter; the same counter acts as a hit cooldown. Once invincible is set, Update runs the
 * counter down to -1 and then clears the flag. Reaching zero health starts Death, which pauses the
 * game and shows the game-over screen after a delay. SetMaxHealth raises the maximum and refills
 * health, and playerStats calls it on level-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class playerHealthController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so that other scripts can use it from their own Start.
    /// </summary>
    public static playerHealthController hp;

    public int playerMaxHealth;
    public int playerCurrentHealth;

    private bool flashActive;
    public float flashLength;
    /// <summary>
    /// Counts down from flashLength after each hit; new damage only applies once it is at or below
    /// zero.
    /// </summary>
    private float flashCounter;

    public GameObject damageEffect;
    private SpriteRenderer playerSprite;

    private playerStats playerStat;

    public GameObject gameOver;
    public GameObject damageNumbers;

    public GameObject healVfx;

    public bool invincible;

    public GameObject ghostDog;

    public bool dead;

    // Start is called before the first frame update
    void Awake()
    {
        hp = this;
    }
    void Start()
    {
        playerCurrentHealth = playerMaxHealth;

        playerSprite = GetComponent<SpriteRenderer>();

        // Armor is read from this object on every hit.
        playerStat = FindObjectOfType<playerStats>();
    }

    // Update is called once per frame
    void Update()
    {
        // While invincible the flash display is turned off and the counter runs to -1, so
        // invincibility lasts one second past the counter's value at that time.
        if (invincible)
        {
            flashCounter -= Time.deltaTime;

            flashActive = false;
         
            if (flashCounter <= -1)
            {
                invincible = false;

                Debug.Log("no longer invincible");
            }
        }
        if (flashActive)
        {
            // Splits the flash into thirds. With flashLength 0.6 the portrait is tinted above
            // 0.396, normal down to 0.198, tinted again down to 0, and then restored.
            if (flashCounter > flashLength * .66f)
            {
                UIManager.uiMan.portrait.color = new Color32(189, 72, 72, 255);
                playerSprite.color = new Color(playerSprite.color.r, 100, 100, 0.5f);
            }
            else if (flashCounter > flashLength * .33f)
            {
                UIManager.uiMan.portrait.color = new Color32(255, 255, 255, 255);
                playerSprite.color = new Color(playerSprite.color.r, 0, 0, 1);
            }
            else if (flashCounter > 0)
            {
                UIManager.uiMan.portrait.color = new Color32(189, 72, 72, 255);
                playerSprite.color = new Color(playerSprite.color.r, 100, 100, 0.5f);
            }
            else if (flashCounter <= 0)
            {
                UIManager.uiMan.portrait.color = new Color32(255, 255, 255, 255);

                playerSprite.color = new Color(playerSprite.color.r, 255, 255, 1);
                flashActive = false;
            }
            flashCounter -= Time.deltaTime;
        }

    }
    public void PlayerDamaged(int damageDone)
    {
        if (!invincible && !playerController.pCon.dashOn) 
        { 
            // Damage after armor must be positive and the cooldown over; 20 damage against 5 armor
            // takes 15. Otherwise nothing is taken, but the flash still restarts below, so
            // repeated blocked hits keep extending the cooldown.
            if (damageDone - playerStat.armor > 0 && flashCounter <= 0)
            {
                playerCurrentHealth -= damageDone - playerStat.armor;
                GameObject hurtNumbers = Instantiate(damageNumbers, transform.position, Quaternion.Euler(Vector3.zero));
                hurtNumbers.GetComponent<floatingNumbers>().damageNumber = damageDone - playerStat.armor;
                hurtNumbers.GetComponent<floatingNumbers>().displayNumber.color = new Color(255, 0, 0);
                Instantiate(damageEffect, transform.position, Quaternion.Euler(Vector3.zero));
            }
            else
            {
                damageDone = 0;
            }
            // The dead flag keeps a second Death coroutine from starting.
            if (playerCurrentHealth <= 0 && !dead)
            {
                StartCoroutine(Death());
            }
            flashActive = true;
            flashCounter = flashLength;


        }
    }

    IEnumerator Death()
    {
        dead = true;
        musicController.mcCon.SwitchTrack(2);
        AnalyticsEvent.GameOver();
        statTracker.st.DeathCounter();
        gameEventManager.geMan.PauseEverything();
        GetComponent<Animator>().Play("playerDead");

        // The ghost appears after 2 s, the game-over screen 3 s later, and the ghost is removed
        // when the screen appears.
        yield return new WaitForSeconds(2);
        GameObject ghost = Instantiate(ghostDog, transform.position, Quaternion.Euler(Vector3.zero));
        yield return new WaitForSeconds(3f);
        GameObject goScreen = Instantiate(gameOver, levelManager.levelMan.canvas.transform.position, Quaternion.Euler(Vector3.zero));
        // Parented to the canvas with its scale reset to 1 so it is drawn at canvas scale.
        goScreen.transform.SetParent(levelManager.levelMan.canvas.transform);
        goScreen.transform.localScale = new Vector3(1, 1, 1);
        Destroy(ghost);
        GetComponent<Animator>().Play("idle");
        GetComponent<SpriteRenderer>().enabled = false;

    }

    public void SetMaxHealth(int hpUp)
    {
        playerMaxHealth += hpUp;
        playerCurrentHealth = playerMaxHealth;
    }

    public void PlayerHealed(int healAmount)
    {
        Instantiate(healVfx, transform.position, Quaternion.Euler(Vector3.zero));
        // Caps health at the maximum: with max 100, current 95 and a heal of 8, 8 is not below 5,
        // so health becomes 100.
        if (healAmount < playerMaxHealth - playerCurrentHealth)
        {
            playerCurrentHealth += healAmount;
        }
        else
        {
            playerCurrentHealth = playerMaxHealth;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "healthPickUp"  && playerCurrentHealth < playerMaxHealth)
        {
            // Heals 8% of max health, rounded, so a max of 100 heals 8. At full health the pickup
            // is left in place and a message is shown.
            int healthHealed = Mathf.RoundToInt(playerMaxHealth * .08f);
            GameObject hurtNumbers = Instantiate(damageNumbers, transform.position, Quaternion.Euler(Vector3.zero));
            hurtNumbers.GetComponent<floatingNumbers>().optionalText = "+";
            hurtNumbers.GetComponent<floatingNumbers>().damageNumber = healthHealed;
            hurtNumbers.GetComponent<floatingNumbers>().displayNumber.color = new Color(0, 255, 0);
            PlayerHealed(healthHealed);
            Destroy(other.gameObject);
        }
        else if (other.tag == "healthPickUp" && playerCurrentHealth >= playerMaxHealth)
        {
            UIManager.uiMan.statusValue.text = "Your belly is already full.";
            UIManager.uiMan.statusText.SetActive(true);
        }
    }
}
