/*
 * Runs an in-world conversation point that hands its lines and speaker names to the dialogue
 * manager. Clue objects slow the player and start a searching animation within 6.5 units, then
 * undo that between 6.5 and 7.5 units. A clue awards experience once, when the player clicks
 * inside it. Shop objects appear only once their trigger event is recorded. A shop opens when the
 * player's attack hitbox touches it, and spawns a pop-up after the dialogue closes. Event triggers
 * record their event on contact and destroy themselves in Start once it is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class dialogueCall : MonoBehaviour {
    /// <summary>
    /// Set by TextDisplay; after that there are no clue hints, no more dialogue from standing in
    /// the trigger, and no repeat experience.
    /// </summary>
    bool xpGiven;
    int xpToGive;
    public int difficulty;
    public GameObject damageNumbers;
    int dialogueID;
    public string[] dialogue = new string[] { "one string", "two string", "red string", "blue string." };
    int randomNumber = 2;
    public bool findClue;
    public bool isEventTrigger;
    public int triggerID;
    public bool isShop;
    public GameObject shopPopUp;
    public string[] names;


    void Start() {
        xpToGive = 5;
        UIManager.uiMan.statusText.SetActive(false);

        if (isShop && !gameEventManager.geMan.EventChecker(triggerID)) {
            gameObject.SetActive(false);
        }
        else if (isShop && gameEventManager.geMan.EventChecker(triggerID)) {
            gameObject.SetActive(true);
        }

        if (isEventTrigger && gameEventManager.geMan.EventChecker(triggerID)) {
            Destroy(gameObject);
        }
    }

    void Update() {
        if (findClue && !xpGiven && !isShop) {
            float playerDistance = Vector3.Distance(transform.position, playerStats.pStats.gameObject.transform.position);
            if (playerDistance <= 6.5f && playerController.pCon.anim.GetBool("isSearching") == false) {
                playerController.pCon.anim.SetBool("isSearching", true);
                playerController.pCon.speed = 1.8f;
                UIManager.uiMan.statusValue.text = ("Something catches your attention.");
                UIManager.uiMan.statusText.SetActive(true);
            }
            // The 6.5 to 7.5 band lets leaving undo the searching state only near its edge,
            // instead of flipping it at a single distance.
            if (playerDistance < 7.5f && playerDistance > 6.5f && playerController.pCon.anim.GetBool("isSearching") == true) {
                playerController.pCon.speed = 3f;
                playerController.pCon.anim.SetBool("isSearching", false);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            if (isEventTrigger == true) {
                gameEventManager.geMan.EventSetter(triggerID);
            }
            // The int Random.Range excludes its upper bound, so the hint shows with chance 1 in
            // difficulty: difficulty 4 picks 0 to 3, a 25% chance. Difficulty 0 or 1 always yields
            // 0.
            randomNumber = Random.Range(0, difficulty);
            if (randomNumber == 0 && !xpGiven) {
                UIManager.uiMan.statusValue.text = ("A clue is near.");
                UIManager.uiMan.statusText.SetActive(true);
            }
        }

        if (other.gameObject.tag == "playerAttackHitBox" && isShop) {
            if (isEventTrigger == true) {
                gameEventManager.geMan.EventSetter(triggerID);
            }

            if (!dialogueManager.dman.dialogueActive) {
                TextDisplay(other);
                StartCoroutine(ShowShop());
            }
        }
    }

    void OnTriggerStay2D(Collider2D other){
        if (!xpGiven && other.gameObject.tag == "Player") {
            // Non-clue objects open dialogue as soon as the player stands inside and no dialogue
            // is open. In every other case, including a non-clue object while a dialogue is open,
            // a mouse button release inside the trigger opens it.
            if (!findClue && !dialogueManager.dman.dialogueActive)
                TextDisplay(other);
            else if (Input.GetMouseButtonUp(0)) {
                if (UIManager.uiMan.vibrateOn.isOn) {
                    Handheld.Vibrate();
                }
                sfxController.sfxCon.SwitchTrack(2);
                playerController.pCon.anim.SetBool("isSearching", false);
                playerController.pCon.speed = 3f;
                TextDisplay(other);
            }
        }
    }

    private IEnumerator ShowShop() {
        yield return new WaitWhile(() => dialogueManager.dman.dialogueActive);
        Instantiate(shopPopUp, UIManager.uiMan.gameObject.transform.position, Quaternion.Euler(Vector3.zero));
    }

    void TextDisplay(Collider2D other) {
        xpGiven = true;
        UIManager.uiMan.statusText.SetActive(false);
        // An empty names array is sent as null, so the manager shows no name plate.
        if (names.Length >= 1) {
            dialogueManager.dman.ShowBox(dialogueID, dialogue, names);
        }
        else {
            dialogueManager.dman.ShowBox(dialogueID, dialogue, null);
        }
        // Only clue objects that are not shops give experience; xpToGive is fixed at 5 in Start.
        if (findClue && !isShop) {
            gameEventManager.geMan.XPFloatingNumbers(xpToGive);
            StartCoroutine(playerStats.pStats.AddExperience(xpToGive));
        }  
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            UIManager.uiMan.statusText.SetActive(false);
        }
    }
}
