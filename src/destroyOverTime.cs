/*
 * Counts timeToDestroy down while the game is unpaused and destroys the object at zero. It can
 * optionally flash the sprite during the last three seconds. If triggerID names an event that is
 * already recorded, the object is destroyed at start instead.
 */
using UnityEngine;

public class destroyOverTime : MonoBehaviour {
    public float timeToDestroy;
    public bool flash;
    SpriteRenderer thisSprite;

    float flashCounter = 0.3f;
    float flashLength = 0.3f;
    public int triggerID = -1;

    void Start() {
        // -1 means no trigger, so the event lookup is skipped.
        if (triggerID != -1 && gameEventManager.geMan.EventChecker(triggerID)) {
            Destroy(gameObject);
        }
        if (GetComponent<SpriteRenderer>() == null) {
            thisSprite = GetComponentInChildren<SpriteRenderer>();
        }
        else {
            thisSprite = GetComponent<SpriteRenderer>();
        }

    }

    void Update() {
        if (!gameEventManager.geMan.pauseToggle) {
            timeToDestroy -= Time.deltaTime;
            if (timeToDestroy <= 3 && flash) {
                FlashBeforeGone();
            }
            if (timeToDestroy <= 0) {
                Destroy(gameObject);
            }
            // FlashBeforeGone lowers flashCounter; resetting it here restarts a 0.3 s cycle of
            // three phases of about 0.1 s each (cut-offs at 0.198 and 0.099) before the next pass.
            if (flashCounter <= 0) {
                flashCounter = flashLength;
            }


        }
    }

    public void FlashBeforeGone() {
        if (flashCounter > flashLength * .66f) {
            thisSprite.color = new Color(thisSprite.color.r, 100, 100, 0.5f);
        }
        else if (flashCounter > flashLength * .33f) {
            thisSprite.color = new Color(thisSprite.color.r, 0, 0, 1f);
        }
        else if (flashCounter > 0) {
            thisSprite.color = new Color(thisSprite.color.r, 100, 100, 0.5f);
        }
        else {
            thisSprite.color = new Color(thisSprite.color.r, 255, 255, 1f);
        }
        flashCounter -= Time.deltaTime;
    }
}
