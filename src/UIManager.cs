using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cinemachine;

public class UIManager : MonoBehaviour
{

    [Header("HUD Elements")]
    public static UIManager uiMan;
    //slider object for the health
    public Slider healthBar;
    //text, and player health script
    public TextMeshProUGUI healthText;
    public playerHealthController playerHealth;
    //text and amount for gold and keys
    public GameObject statusText;
    public TextMeshProUGUI statusValue;

    //slider object for the xp
    public Slider xpBar;
    //text, and player stats script
    public TextMeshProUGUI levelText;

    //variable for how long to keep status on screen
    private float statTimer;
    //check if timer should start
    private bool statusTimer;

    public Image portrait;

    public GameObject prompt;

    public GameObject dashButton;

    public GameObject enemyHPBar;

    public GameObject bossHPBar;


    [Header("Options Parts")]

    public GameObject optionsPanel;
    public Toggle musicOn;
    public Toggle zoomOn;
    public Toggle vibrateOn;

    private float defaultZoom = 12f;
    private float closeZoom = 10f;

    // Start is called before the first frame update
    void Start()
    {
        //max value is max health
        healthBar.maxValue = playerHealth.playerMaxHealth;

        // toLevelUp is indexed by the current level, so it needs an entry for every reachable
        // level.
        xpBar.maxValue = playerStats.pStats.toLevelUp[playerStats.pStats.currentLevel];

        //for lazy code
        uiMan = this;

        //keeps timer the same
        statTimer = 3f;
    }

    // Update is called once per frame
    void Update()
    {
        //update the max health
        healthBar.maxValue = playerHealth.playerMaxHealth;
        //keeps the health bar value up to date
        healthBar.value = playerHealth.playerCurrentHealth;

        //just simple text
        healthText.text = "HP: " + playerHealth.playerCurrentHealth + " / " + playerHealth.playerMaxHealth;
        levelText.text = "Lv. " + playerStats.pStats.currentLevel;

        // This is refreshed every frame so a level-up rescales the bar.
        xpBar.maxValue = playerStats.pStats.toLevelUp[playerStats.pStats.currentLevel];
        xpBar.value = playerStats.pStats.currentXPAmount;

        //if the status stuff is active start the timer
        if(statusText.activeSelf )
        {
            // This latches while the status text is shown. Showing it again mid-countdown does not
            // restart the 3 s.
            statusTimer = true;
        }
        
        if(statusTimer)
        {
            statTimer -= Time.deltaTime;
        }

        if(statTimer <= 0)
        {
            // The countdown is reset here so the next status message gets a full 3 s.
            statTimer = 3f;
            statusTimer = false;
            statusText.SetActive(false);
        }
    }

    public void LevelExitPrompt()
    {
        gameEventManager.geMan.PauseEverything();
        // The prompt spawns at this object's position with no parent, after the game is paused.
        GameObject p = Instantiate(prompt, transform.position, Quaternion.Euler(Vector3.zero));
        p.GetComponentInChildren<Prompt>().levelExit = true;
        p.GetComponentInChildren<Prompt>().ConstructDataString();


    }

    public void ZoomLevelChange()
    {
        // This needs an object tagged "vCam" that carries a CinemachineVirtualCamera.
        CinemachineVirtualCamera vCam = GameObject.FindGameObjectWithTag("vCam").GetComponent<CinemachineVirtualCamera>();

        // The exact compare toggles 12 and 10. Any size other than 12 goes to 12.
        if(vCam.m_Lens.OrthographicSize == defaultZoom)
        {
            vCam.m_Lens.OrthographicSize = closeZoom;
        }
        else
        {
            vCam.m_Lens.OrthographicSize = defaultZoom;
        }
    }

    /// <summary>
    /// The button is disabled while dashOn is checked each fixed step, then re-enabled once.
    /// </summary>
    public IEnumerator DashButtonColor()
    {
        while (playerController.pCon.dashOn)
        {
            dashButton.GetComponent<Button>().interactable = false;
            yield return new WaitForFixedUpdate();
        }

        dashButton.GetComponent<Button>().interactable = true;
    }
}
