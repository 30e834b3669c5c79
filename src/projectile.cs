/*
 * Moves an arrow in one of four directions, taken from the arrowShooter on a parent, and on
 * collision damages the player or an enemy before destroying itself with effects. Damage grows
 * with the stage: floor(15 * stage^1.25), so stage 2 gives 35.
 */
using UnityEngine;

public class projectile : MonoBehaviour
{
    private int direction;
    public GameObject hitVFX;
    public AudioSource hitSFX;
    public float arrowSpeed;
    private int damage;

    void Start()
    {
        damage = Mathf.FloorToInt(15 * Mathf.Pow(levelManager.levelMan.currentStage,1.25f));
        direction = GetComponentInParent<arrowShooter>().direction;
        // A zero speed defaults to 0.46 units.
        if (arrowSpeed == 0)
        {
            arrowSpeed = .46f;
        }
    }


    void Update()
    {
        // Moves a fixed distance per frame, not scaled by time, and stops while the game is
        // paused.
        if (!gameEventManager.geMan.pauseToggle)
        {
            //0 up 1 down 2 left 3 right
            if (direction == 0)
            {
                // Up, down and right set a rotation; left leaves the rotation as it is. Any other
                // value does not move the arrow.
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                transform.position += new Vector3(0, arrowSpeed, 0);
            }
            else if (direction == 1)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                transform.position += new Vector3(0, -arrowSpeed, 0);
            }
            else if (direction == 2)
            {
                transform.position += new Vector3(-arrowSpeed, 0, 0);
            }
            else if (direction == 3)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                transform.position += new Vector3(arrowSpeed, 0, 0);
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            playerHealthController.hp.PlayerDamaged(damage);
            // Passes the offset from the player to the arrow as the knockback.
            playerController.pCon.playerKnockedBack(transform.position.x - other.transform.position.x, transform.position.y - other.transform.position.y);
            DestroyMe();
        }
        else if (other.gameObject.tag == "enemy")
        {
            other.gameObject.GetComponent<enemyHealthManager>().HurtEnemy(damage) ;
            other.gameObject.GetComponent<enemyMovement>().enemyKnockBack();
            DestroyMe();
        }
        //destroy the projectile if it hits an invisible level asset, like a wall 
        else if (other.gameObject.name == "Collision" || other.gameObject.layer == 9)
        {
            DestroyMe();
        }
    }

    //Destroys the projectile with some vfx
    void DestroyMe()
    {
        hitSFX.Play();
        Instantiate(hitVFX, gameObject.transform.position, Quaternion.Euler(Vector3.zero));
        Destroy(gameObject);
    }
}
