using UnityEngine;


public class trapDamage : MonoBehaviour
{
    Animator anim;
    float timer;
    bool spikesUp;
    AudioSource sfx;
    private int damageAmount;

    // Start is called before the first frame update
    void Start()
    {
        // This base value must be set before the stage scaling below, which multiplies it.
        damageAmount = 8;

        //get animator
        anim = GetComponent<Animator>();
        //upersting timer
        timer = 3;
        
        // The sound is optional. sfx stays null without an AudioSource, so every Play is guarded.
        if(GetComponent<AudioSource>() != null)
        {
            sfx = GetComponent<AudioSource>();
        }

        // Damage grows with the stage: floor(8 * (currentStage + 1)^1.9). Stage 0 gives 8, and
        // stage 1 gives floor(8 * 3.73) = 29.
        damageAmount = (int)Mathf.Floor(damageAmount * Mathf.Pow(levelManager.levelMan.currentStage + 1, 1.9f));

    }

    // Update is called once per frame
    void Update()
    {
        // if player in range
        if(gameEventManager.geMan.PlayerInRange(gameObject.transform.position))
        {
            //keep track that timer
            timer -= Time.deltaTime;
            //if its time for spikes to do something
            if (timer <= 0)
            {
                //if spikes are up
                if(spikesUp)
                {
                    // play the spikes down animation. reset timer. set spikes are up to false
                    anim.Play("spikesDown");
                    // Spikes stay down for 3 s and up for 1.3 s, a 4.3 s cycle. The timer only
                    // runs while the player is in range, so a trap out of range holds its phase.
                    timer = 3f;
                    spikesUp = false;
                    if (sfx != null)
                    {
                        sfx.Play();
                    }
                    
                }
                else //if not
                {
                    // play the spikes up animation. reset timer. set spikes up true
                    anim.Play("spikesUp");
                    timer = 1.3f;
                    spikesUp = true;
                    if (sfx != null)
                    {
                        sfx.Play();
                    }

                }
            }
        }       
    }


    /// <summary>
    /// This runs on every physics step of overlap, so damage and knockback repeat while a target
    /// stays inside and the animator is not in spikeIdle.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        //if player is in the collider
        if (other.tag == "Player")
        {
            //and the way the spik is facing is dangerous
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("spikeIdle")) //only attack if not idle
            {
                //hurt the player
                playerHealthController.hp.PlayerDamaged(damageAmount);
                //knock player back
                playerController.pCon.playerKnockedBack(transform.position.x - other.transform.position.x, transform.position.y - other.transform.position.y);
            }

        }

        //if an enemy is in the collider
        if(other.tag == "enemy")
        {
            //and the way the spik is facing is dangerou
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("spikeIdle")) //only attack if not idle
            {
                //hurt the enemy
                other.GetComponent<enemyHealthManager>().HurtEnemy(damageAmount);
                //knock the enemy back
                other.GetComponent<enemyMovement>().enemyKnockBack();
            }
        }
    }
}
