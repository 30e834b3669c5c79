/*
 * While the player is in range and the game is not paused, counts a timer down. Near zero it shows
 * a warning sprite, and at zero it plays a sound, spawns a projectile as its child and restarts
 * the timer.
 */
using UnityEngine;

public class arrowShooter : MonoBehaviour
{
    public GameObject projectile;
    public int direction;
    private SpriteRenderer thisSprite;
    public Sprite[] images;
    /// <summary>
    /// The first shot comes after 2.5 seconds and later shots after timerResetValue.
    /// </summary>
    float timer = 2.5f;
    public float timerResetValue = 1.5f;
    AudioSource sfx;

    void Start()
    {
        sfx = GetComponent<AudioSource>();
        thisSprite = GetComponent<SpriteRenderer>();
            
        // Direction 0 turns the shooter 180°, 2 turns it -90° and 3 turns it 90°. Any other value,
        // such as 1, keeps the scene rotation.
        if (direction == 0)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
        }
        else if (direction == 2)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
        }
        else if (direction == 3)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }
    }

    void FixedUpdate()
    {
        if (gameEventManager.geMan.PlayerInRange(this.gameObject.transform.position) && !gameEventManager.geMan.pauseToggle)
        {
            timer -= Time.deltaTime;
            // Between 1.0 and 1.1 neither branch fires and the last sprite stays. With a reset of
            // 1.5, images[0] shows from 1.5 down to 1.1 and images[1] from 1.0.
            if (timer >= 1.1f)
            {
                thisSprite.sprite = images[0];
            }
            if (timer <= 1f)
            {
                thisSprite.sprite = images[1];
            }
            if (timer <= 0f)
            {
            sfx.Play();
            Instantiate(projectile, this.gameObject.transform.position, Quaternion.Euler(Vector3.zero), this.gameObject.transform);
            timer = timerResetValue;
            }
        }
    }
}
