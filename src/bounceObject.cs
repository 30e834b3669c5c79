/*
 * Moves along (xDir, yDir) until it collides, then reverses and waits for timer seconds before
 * moving again. It damages the player or an enemy it hits, and its damage grows with the stage.
 */
using UnityEngine;


public class bounceObject : MonoBehaviour
{
    public float xDir;
    public float yDir;

    bool pause;
    bool reverse;
    public float timer;
    public int damage;

    void Start()
    {
        // Damage scales by (stage+1)^1.9 and is floored. A base of 5 at stage 2 gives 5 × 3^1.9 ≈
        // 40.3, which becomes 40. Stage 0 leaves it unchanged.
        damage = (int)Mathf.Floor(damage * Mathf.Pow(levelManager.levelMan.currentStage + 1, 1.9f));

        // A zero timer becomes 1 for the first pause, and later pauses are always reset to 1.
        if (timer == 0)
        {
            timer = 1;
        }

        // Rotation is always locked, along with X position for a positive xDir and Y position
        // otherwise, zero included.
        if (xDir > 0)
        {
            gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;
        }
        else
        {
            gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
        }
    }

    void Update()
    {
        if (gameEventManager.geMan.pauseToggle == false)
        {
            if (!pause)
            {
                // The goal lies one direction vector ahead, so each frame moves 11 × deltaTime
                // units, capped at that vector's length.
                transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(xDir, yDir, 0), Time.deltaTime * 11);
            }
            else
            {
                timer -= Time.deltaTime;
                if (timer <= 0)
                {
                    pause = false;
                    timer = 1;
                }
            }
        }
    }

   void OnCollisionEnter2D(Collision2D other)
    {   
        pause = true;
        // x - 2x flips the sign, so 3 becomes -3.
        xDir = xDir - xDir * 2;
        yDir = yDir - yDir * 2;

        if(other.gameObject.tag == "Player")
        {
            // Hitting the player cancels the pause, so the object heads straight back. Knockback
            // uses this object's position minus the player's.
            pause = false;
            timer = 1;
            playerHealthController.hp.PlayerDamaged(damage);
            playerController.pCon.playerKnockedBack(transform.position.x - other.transform.position.x, transform.position.y - other.transform.position.y);
        }
        if(other.gameObject.tag == "enemy")
        {
            other.gameObject.GetComponent<enemyHealthManager>().HurtEnemy(damage);
            // Only enemies that also have enemyMovement get knocked back, but all of them take
            // damage.
            if(other.gameObject.GetComponent<enemyMovement>() != null)
            {
                other.gameObject.GetComponent<enemyMovement>().enemyKnockBack();
            }
        }
    }
}
