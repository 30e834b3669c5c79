/*
 * Runs a switch that fires when a player attack hitbox, or the player stepping on it if stepSwitch
 * is set, enters its trigger. Each use plays sound 4, spawns switchVFX and flips the sprite
 * between its two states. It then either toggles the target or, if the target has
 * triggerActivated, turns it on and destroys objectToRemove. A one-second timer blocks repeat
 * attack hits, and oneTimeSwitch locks the switch after its first use.
 */
using UnityEngine;

public class triggerSwitch : MonoBehaviour {
    public GameObject triggeredObject;
    public bool oneTimeSwitch;
    private bool switchActivated;
    private triggerActivated triggerScript;
    private float retriggerTimer;
    private SpriteRenderer thisSprite;
    public Sprite[] switchStates;
    public GameObject switchVFX;
    public GameObject objectToRemove;
    public bool stepSwitch;
    // Start is called before the first frame update
    void Start() {
        if (triggeredObject != null) {
            triggerScript = triggeredObject.GetComponent<triggerActivated>();
        }
        // -10 is the ready value: attack hits only count while the timer equals exactly -10.
        retriggerTimer = -10;
        thisSprite = GetComponent<SpriteRenderer>();
        // switchStates needs at least two entries; the switch starts on the second state, or on
        // the first when the second is empty.
        thisSprite.sprite = switchStates[1];
        if (switchStates[1] == null) {
            thisSprite.sprite = switchStates[0];
        }
    }

    // Update is called once per frame
    void Update() {
        if (retriggerTimer > 0) {
            retriggerTimer -= Time.deltaTime;

            // Once the countdown crosses zero, the timer snaps back to -10 so attack hits are
            // accepted again; a timer set to 1.0 stays blocked for about one second.
            if (retriggerTimer >= -1 && retriggerTimer <= 0) {
                retriggerTimer = -10;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "playerAttackHitBox" && !switchActivated && retriggerTimer == -10) {
            sfxController.sfxCon.SwitchTrack(4);
            Instantiate(switchVFX, transform.position, Quaternion.Euler(Vector3.zero));
            if (thisSprite.sprite == switchStates[0]) {
                thisSprite.sprite = switchStates[1];
            } else {
                thisSprite.sprite = switchStates[0];
            }
            retriggerTimer = 1.0f;
            // Without triggerActivated, the target flips between active and inactive on every use.
            if (triggerScript == null) {
                if (!triggeredObject.activeSelf) {
                    triggeredObject.SetActive(true);
                } else {
                    triggeredObject.SetActive(false);
                }
            } else {
                triggeredObject.SetActive(true);
                triggerScript.triggerTurnOn();
                if (objectToRemove != null) {
                    Destroy(objectToRemove);
                }
            }
            // Once set, later attack hits and steps are ignored.
            if (oneTimeSwitch) {
                switchActivated = true;
            }
        } else if (other.tag == "Player" && stepSwitch && !switchActivated) {
            sfxController.sfxCon.SwitchTrack(4);
            Instantiate(switchVFX, transform.position, Quaternion.Euler(Vector3.zero));
            if (thisSprite.sprite == switchStates[0]) {
                thisSprite.sprite = switchStates[1];
            } else {
                thisSprite.sprite = switchStates[0];
            }
            retriggerTimer = 1.0f;
            if (triggerScript == null) {
                if (!triggeredObject.activeSelf) {
                    triggeredObject.SetActive(true);
                } else {
                    triggeredObject.SetActive(false);
                }
            } else {
                triggeredObject.SetActive(true);
                triggerScript.triggerTurnOn();
                if (objectToRemove != null) {
                    Destroy(objectToRemove);
                }
            }
            if (oneTimeSwitch) {
                switchActivated = true;
            }
        }
    }
}
