/*
 * Grants an attack once per save. Start removes the item if its triggerID is already recorded. On
 * player contact it records the trigger, shows a status line, selects the attack and pauses, and
 * sets the timer to 1. Update then counts that second down, calls PauseEverything again, saves and
 * destroys the item.
 */
using UnityEngine;

public class barkPowerUpItem : MonoBehaviour
{
    float timer;
    public int attackNumber;
    public int triggerID;


    // Start is called before the first frame update
    void Start()
    {
         // Starting at 3 keeps the timer above the countdown limit of 2, so nothing counts down
         // until pickup sets it to 1.
         timer = 3;
        if (gameEventManager.geMan.EventChecker(triggerID) == true)
        {
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            gameEventManager.geMan.EventSetter(triggerID);
            UIManager.uiMan.statusText.SetActive(true);
            UIManager.uiMan.statusValue.text = "Misha learned " + gameObject.name + "!";
            playerAttackTypes.pat.PlayerAttackSelector(attackNumber);
            timer = 1;
            gameEventManager.geMan.PauseEverything();
            Instantiate(gameEventManager.geMan.itemPickUpVFX, other.transform.position, Quaternion.Euler(Vector3.zero));
            sfxController.sfxCon.SwitchTrack(9);
            // The same trigger ID is recorded a second time here.
            gameEventManager.geMan.EventSetter(triggerID);
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (timer <= 2)
        {
            timer -= Time.deltaTime;
        }
        if (timer <= 0)
        {
            gameEventManager.geMan.PauseEverything();
            gameEventManager.geMan.Save();
            Destroy(gameObject);
        }
    }
}
