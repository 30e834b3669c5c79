/*
 * Deals stage-scaled damage to the player on collision or trigger contact. It can also spawn an
 * attack effect at the player and destroy itself after a hit. On trigger contact, animate enemies
 * also knock the player back along their animator's input values when click-to-move is on.
 */
using UnityEngine;

public class enemyDamageController : MonoBehaviour {

    public int enemyDamageAmount;
    public GameObject damageNumbers;
    enemyMovement emove;
    public GameObject enemyAttack;
    public bool isBoss;
    public bool isInanimate;
    int levelMultiplier;
    public bool destroyOnHit;

    void Start() {
        levelMultiplier = (levelManager.levelMan.currentStage + 1);
        // The exponent here is 1.2: a base of 10 on stage index 1 gives floor(10 × 2.297) = 22.
        enemyDamageAmount = (int)Mathf.Floor(enemyDamageAmount * Mathf.Pow(levelMultiplier, 1.2f));
        emove = GetComponent<enemyMovement>();
        // Falls back to the parent's enemyMovement when this object has none.
        if (GetComponent<enemyMovement>() == null) {
            emove = GetComponentInParent<enemyMovement>();
        }
    }

    void OnCollisionEnter2D(Collision2D other) {
        if (other.gameObject.tag == "Player") {
            if (enemyAttack != null) {
                Instantiate(enemyAttack, other.transform.position, Quaternion.Euler(Vector3.zero));
            }
            playerHealthController.hp.PlayerDamaged(enemyDamageAmount);
            if (destroyOnHit) {
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            if (enemyAttack != null) {
                Instantiate(enemyAttack, other.transform.position, Quaternion.Euler(Vector3.zero));
            }

            if (!isInanimate && levelManager.levelMan.clickToMove) {
                // Reads this object's own Animator, so one must be present when the object is
                // animate and click-to-move is on.
                playerController.pCon.playerKnockedBack(GetComponent<Animator>().GetFloat("input_x"), GetComponent<Animator>().GetFloat("input_y"));
            }
            playerHealthController.hp.PlayerDamaged(enemyDamageAmount);
            if (destroyOnHit) {
                Destroy(gameObject);
            }
        }
    }
}
