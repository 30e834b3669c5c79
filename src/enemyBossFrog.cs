/*
 * Runs a boss that switches between a waiting phase and an attack. While it is not paused, an
 * attack timer counts down. At zero it plays the attack animation and sound, then pauses for 2.2
 * s, and after that the pause timer goes back to its inspector value. At half health it turns red
 * and its attack interval drops from 5 to 3.5 s. Touching it damages and knocks back the player,
 * or damages other enemies.
 */
using UnityEngine;

public class enemyBossFrog : MonoBehaviour {
    Vector3 xDir;
    bool pause;
    public float timer;
    float startTimer;
    public int damage;
    float attackTimer;
    float attackTimerResetValue = 5;

    bool panicMode;

    Animator anim;

    SpriteRenderer sprite;
    AudioSource sfx;
    public GameObject deathVfx;
    bool deathTriggered;
    int panicModeHp;

    void Start() {
        xDir = Vector3.right;
        // Starts paused, so the first attack comes after the inspector timer plus the 5 s attack
        // timer.
        pause = true;
        sprite = GetComponentInChildren<SpriteRenderer>();
        attackTimer = attackTimerResetValue;
        float stageMult = (levelManager.levelMan.currentStage + 1);
        // Damage scales as floor(damage × (stage + 1)^1.13): 10 on stage index 1 gives floor(10 ×
        // 2.188) = 21.
        damage = (int)Mathf.Floor(damage * Mathf.Pow(stageMult, 1.13f));
        anim = GetComponentInChildren<Animator>();
        startTimer = timer;
        sfx = GetComponent<AudioSource>();
        // Integer division: a max health of 25 gives a threshold of 12.
        panicModeHp = GetComponent<enemyHealthManager>().enemyMaxHealth / 2;
    }

    void Update() {
        if (!gameEventManager.geMan.pauseToggle) {
            // deathTriggered limits this to one death effect; the boss object is not removed here.
            if (GetComponent<enemyHealthManager>().enemyCurrentHealth <= 0 && !deathTriggered) {
                Instantiate(deathVfx, gameObject.transform.position, Quaternion.Euler(Vector3.zero));
                deathTriggered = true;
            }

            if (GetComponent<enemyHealthManager>().enemyCurrentHealth <= panicModeHp) {
                sprite.color = new Color32(255, 170, 155, 255);
                if (!panicMode) {
                    // panicMode makes this change happen once; the shorter interval takes effect
                    // at the next attackTimer reset.
                    attackTimerResetValue = 3.5f;
                    panicMode = true;
                }
            }

            if (attackTimer <= 0) {
                anim.Play("frogAttack");
                sfx.Play();
                timer = 2.2f;
                pause = true;
                attackTimer = attackTimerResetValue;
            }
            if (!pause) {
                attackTimer -= Time.deltaTime;
            }
            else {
                timer -= Time.deltaTime;
                if (timer <= 0) {
                    pause = false;
                    timer = startTimer;
                    sprite.sortingLayerName = "Objects";
                }
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other) {
        if (other.gameObject.tag == "Player") {
            playerHealthController.hp.PlayerDamaged(damage);
            // The knockback arguments are the boss-minus-player offset on x and y.
            playerController.pCon.playerKnockedBack(gameObject.transform.position.x - other.transform.position.x, gameObject.transform.position.y - other.transform.position.y);
        }

        if (other.gameObject.tag == "enemy") {
            other.gameObject.GetComponent<enemyHealthManager>().HurtEnemy(damage);
        }
    }
}
