/*
 * Scales an enemy's health and experience reward by the current stage when it starts, and gives a
 * regular enemy a one-in-ten chance to become a larger, tougher elite. It then handles damage, the
 * hit flash, the floating health bar and death. HurtEnemy is the entry point for damage: it
 * creates the health bar on the first hit, applies damage only when no flash is running, updates
 * the bar, and starts KillEnemy once health reaches zero. LateUpdate plays the flash that
 * HurtEnemy begins by setting flashActive and flashCounter. KillEnemy pays out experience and
 * drops, and it sets addedXP before it waits, so later hits never start it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class enemyHealthManager : MonoBehaviour
{
    public int enemyMaxHealth;
    public int enemyCurrentHealth;
    public int xpToGive;
    public bool flashActive;
    public float flashLength;
	/// <summary>
	/// Set to flashLength by HurtEnemy and counted down in LateUpdate. Its thirds decide whether
	/// the sprite shows the red tint or baseColor.
	/// </summary>
	private float flashCounter;
	private SpriteRenderer enemySprite;
	private enemyMovement emove;

	public Transform hitPoint;
    private int temp;
    public bool addedXP;
    public bool isBoss;
    public GameObject deathVFX;
	private AudioSource hitSFX;
	/// <summary>
	/// The stage number, raised to at least 1, plus 2 for an elite. It is the base of both power
	/// curves in Start.
	/// </summary>
	private int levelMultiplier;

    public bool isSubObject;
	/// <summary>
	/// The colour the sprite returns to between and after flash steps. HurtEnemy changes it to a
	/// dark red once health falls to half.
	/// </summary>
	private Color32 baseColor;
	public bool isJumper;
	private Slider floatingHealthBar;
	private bool healthBarExists;
	public bool eliteMonster;
	private BoxCollider2D bc;
	private questTracker qt;


	void Start()
    {
		if(FindObjectOfType<questTracker>() != null)
		{
			qt = FindObjectOfType<questTracker>();
		}
		bc = GetComponent<BoxCollider2D>();
		levelMultiplier = levelManager.levelMan.currentStage;
		// Stage 0 is treated as 1, because a base of 0 in Mathf.Pow would make the scaled health
		// and experience 0.
		if (levelMultiplier == 0)
		{
			levelMultiplier = 1;
		}

		//regular monster setup
		if (!isBoss)
		{
			baseColor = GetComponent<SpriteRenderer>().color;
			// Sub-objects and objects with a snakeMonster never roll for elite.
			if(!isSubObject && GetComponent<snakeMonster>() == null)
			{
				// Random.Range with ints excludes the upper bound, so this yields 0 to 9 and only
				// 1 makes an elite, a one-in-ten chance.
				int randomValue = Random.Range(0, 10);
				if (randomValue == 1)
				{
					eliteMonster = true;
					levelMultiplier += 2; //first so it applies to the next calculations
					baseColor = new Color32(172, 168, 216, 255);
					transform.localScale = transform.localScale * 1.1f;
					xpToGive = Mathf.RoundToInt(xpToGive * 1.1f);
					if(GetComponent<enemyDamageController>() != null)
					{
						// Adds half the damage, rounded, so a damage of 4 becomes 6.
						GetComponent<enemyDamageController>().enemyDamageAmount += Mathf.RoundToInt(GetComponent<enemyDamageController>().enemyDamageAmount * 0.5f);
					}
				}
			}
			// Only regular enemies get health scaling. For example, max health 10 at stage 2 gives
			// 10 × 2^1.7 ≈ 32.49, which floors to 32; an elite at stage 2 uses 4^1.7 ≈ 10.56 and
			// gets 105.
			enemyMaxHealth = (int)Mathf.Floor(enemyMaxHealth * Mathf.Pow(levelMultiplier, 1.7f));
			enemySprite = GetComponent<SpriteRenderer>();
			emove = GetComponent<enemyMovement>();
		}
		
		//boss base monster setup
		else
		{
			baseColor = new Color32(255, 255, 255, 255);
			enemySprite = GetComponentInChildren<SpriteRenderer>();
		}

		enemyCurrentHealth = enemyMaxHealth;
		// Bosses are scaled here too. An elite's reward was already raised by 10% above, and that
		// raised value is scaled with the multiplier that includes the +2.
		xpToGive = (int)Mathf.Floor(xpToGive * Mathf.Pow(levelMultiplier, 1.02f));

		if (GetComponent<AudioSource>() != null)
		{
			hitSFX = GetComponent<AudioSource>();
		}
		else
		{
			// Falls back to an AudioSource on a parent, as sub-objects may have none of their own.
			hitSFX = GetComponentInParent<AudioSource>();
		}

		// Elites show their bar from the start; other enemies get theirs on the first hit.
		if(eliteMonster == true)
		{
			CreateHealthBar();
		}
	}

	/// <summary>
	/// A regular enemy's bar is a half-size child placed one unit above the enemy. A boss bar is
	/// parented to the UI manager at a fixed local position and labelled with the object's name.
	/// </summary>
	void CreateHealthBar()
	{
		//regular monster
		if(!isBoss)
		{
			GameObject newHealthBar = Instantiate(UIManager.uiMan.enemyHPBar, transform.position + Vector3.up, Quaternion.Euler(Vector3.zero), this.transform);
			newHealthBar.transform.localScale = new Vector3(0.5f, 0.5f, 0);

			floatingHealthBar = GetComponentInChildren<Slider>();
			floatingHealthBar.maxValue = enemyMaxHealth;
			floatingHealthBar.value = enemyCurrentHealth;
			// This stays false for every bar made after Start, so only elites keep the text label
			// on their bar.
			if(eliteMonster == false)
			{
				newHealthBar.GetComponentInChildren<TextMeshProUGUI>().gameObject.SetActive(false);
			}

			healthBarExists = true;
		}
		//boss
		else
		{
			GameObject newHealthBar = Instantiate(UIManager.uiMan.bossHPBar, UIManager.uiMan.transform.position, Quaternion.Euler(Vector3.zero), UIManager.uiMan.transform);
			newHealthBar.transform.localScale = new Vector3(1, 1, 1);
			newHealthBar.transform.localPosition = new Vector3(-10, 260, 0);

			floatingHealthBar = newHealthBar.GetComponentInChildren<Slider>();
			floatingHealthBar.maxValue = enemyMaxHealth;
			floatingHealthBar.value = enemyCurrentHealth;
			newHealthBar.GetComponentInChildren<TextMeshProUGUI>().text = gameObject.name;
			newHealthBar.GetComponentInChildren<TextMeshProUGUI>().gameObject.transform.position += new Vector3(-10, 0, 0);

			healthBarExists = true;
		}
	}

    public void HurtEnemy(int damageToGive)
    {
		if (healthBarExists == false)
		{
			CreateHealthBar();
		}
		

		// Damage is applied only while no flash is running, so hits landing within flashLength of
		// a counted hit do nothing to health. The bar still flashes for them.
		if (flashActive == false)
        {
            flashActive = true;
            enemyCurrentHealth -= damageToGive;
            if (hitSFX != null)
            {
                hitSFX.Play();
            }
            flashCounter = flashLength;
        }
		if (isBoss == false)
		{
			// Tints a regular enemy once it is at or below half health and still alive. The tint
			// is stored in baseColor so the flash returns to it.
			if (enemyMaxHealth * 0.5f >= enemyCurrentHealth && enemyCurrentHealth > 0) //color change when enemies become low HP
			{
				baseColor = new Color32(165, 83, 83, 255);
				enemySprite.color = baseColor;
			}
		}

		floatingHealthBar.value = enemyCurrentHealth;
		StartCoroutine(HealthBarFlash());

		// addedXP stops a second KillEnemy when hits keep coming after death.
		if (enemyCurrentHealth <= 0 && addedXP == false)
		{
			StartCoroutine(KillEnemy());
		}		
    }

    void LateUpdate()
    {
        if(flashActive == true)
        {
            // With flashLength 0.3, the sprite is tinted above 0.198, shows baseColor above 0.099,
            // is tinted again above 0, and then resets and ends the flash.
            if (flashCounter > flashLength * 0.66f)
            {
                enemySprite.color = new Color32(255, 100, 100, 110);
            }
            else if (flashCounter > flashLength * 0.33f)
            {
                enemySprite.color = baseColor;
            }
            else if (flashCounter > 0)
            {
                enemySprite.color = new Color32(255, 100, 100, 110);
            }
            else
            {
                enemySprite.color = baseColor;
                flashActive = false;
            }
            flashCounter -= Time.deltaTime;
        }
    }

    private IEnumerator KillEnemy()
    {
		floatingHealthBar.gameObject.SetActive(false);
		if (qt != null)
		{
			qt.UpdateQuestProgress(this.gameObject.name, -1);
			Debug.Log("updating quest progress, checking " + this.gameObject.name);
		}
        addedXP = true;
		// The collider and the sprite colour are turned off first, so the dead enemy takes no more
		// hits during the wait below.
		bc.enabled = false;
		enemySprite.color = new Color(0, 0, 0, 0);
		playerStats.pStats.XPAdd(xpToGive);
		Instantiate(gameEventManager.geMan.enemyDeathEffect, transform.position + new Vector3(0,-1,0), Quaternion.Euler(new Vector3(-90, 0, 0)));
        if (deathVFX != null)
        {
            Instantiate(deathVFX, transform.position, Quaternion.Euler(Vector3.zero));
        }
        if (isBoss == true)
        {
            // Removes the boss bar by the object two levels above its slider.
            Destroy(floatingHealthBar.gameObject.transform.parent.parent.gameObject);
        }

        // Gives -2 to 3, so coins drop on 1 to 3, half the time; an elite always drops 10.
        int randomCoinCount = Random.Range(-2, 4);
        if (randomCoinCount >= 1 || eliteMonster == true)
        {
			if(eliteMonster == true)
			{
				randomCoinCount = 10;
			}
            StartCoroutine(gameEventManager.geMan.CoinSpawn(transform.position, randomCoinCount, 0));
        }

        sfxController.sfxCon.SwitchTrack(10);

		// A heart drops on one value out of 0 to 4, a one-in-five chance.
		int heartDropChance = Random.Range(0, 5);
		if (heartDropChance == 1)
		{
			Instantiate(gameEventManager.geMan.hpDrop, transform.position, Quaternion.Euler(Vector3.zero));
		}

			statTracker.st.KillCounter();

		enemySprite.enabled = false;

		// A sub-object removes its parent at once. Any other enemy waits one second before
		// removing itself.
		if (!isSubObject)
		{
			yield return new WaitForSeconds(1f);
			Destroy(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject.transform.parent.gameObject);
		}
    }

	/// <summary>
	/// Turns the bar's fill orange for 0.3 seconds, then sets it to a deep red.
	/// </summary>
	IEnumerator HealthBarFlash()
	{
		floatingHealthBar.fillRect.GetComponent<Image>().color = new Color32(242, 70, 7, 255);
		yield return new WaitForSeconds(0.3f);
		floatingHealthBar.fillRect.GetComponent<Image>().color = new Color32(199, 0, 0, 255);
	}
}
