/*
 * Runs a caster's attack cycle with the Animator bools attackPrep and attacking as its state. The
 * caster follows the player for idleBaseTime, prepares for 3 seconds, then attacks for
 * attackBaseTime. All of this stops once its health is 0 or below.
 */
using UnityEngine;

public class enemyMage : MonoBehaviour
{
	private Animator anim;
	private float idleTimer;
	public float attackBaseTime = 1;
	public float idleBaseTime = 8;
	private float attackTimer;
	private float prepTimer = 3;
	private delayedFollowPlayer follower;
	private swirlAttack orbs;
	public bool dragon;
    void Start()
    {
		orbs = GetComponentInChildren<swirlAttack>();
		anim = GetComponent<Animator>();
		attackTimer = attackBaseTime;
		idleTimer = idleBaseTime;
		follower = GetComponentInParent<delayedFollowPlayer>();
	}

    void FixedUpdate()
    {
		if (gameEventManager.geMan.pauseToggle == false && GetComponentInChildren<enemyHealthManager>().enemyCurrentHealth > 0)
		{

			if (idleTimer > 0 && anim.GetBool("attackPrep") == false && anim.GetBool("attacking") == false)
			{
				follower.followCheck = true;
				idleTimer -= Time.deltaTime;
			}
			if(idleTimer <= 0 && anim.GetBool("attackPrep") == false && anim.GetBool("attacking") == false)
			{
				anim.SetBool("attackPrep", true);
				idleTimer = idleBaseTime;
			}
			// The prep countdown runs only while attackPrep is set. When it ends, attacking starts
			// and prepTimer is reset to 3.
			if(anim.GetBool("attackPrep") == true)
			{
				prepTimer -= Time.deltaTime;
			}
			if(prepTimer <= 0 && anim.GetBool("attacking") == false)
			{
				anim.SetBool("attackPrep", false);
				prepTimer = 3;
				anim.SetBool("attacking", true);
				if (dragon == false)
				{
					// Random.Range(0, 3) yields 0 to 2, so a laser is fired two times in three and
					// orbs one time in three.
					int randomFire = Random.Range(0, 3);
					if (randomFire == 0 || randomFire == 1)
					{
						anim.SetTrigger("attackLaser");
					}
					else
					{
						orbs.fireOrbs = true;
					}
				}
				else //dragon always throws balls
				{
					orbs.fireOrbs = true;
				}			
				// Following stops for the attack and resumes when the idle countdown runs again.
				follower.followCheck = false;
			}
			if (anim.GetBool("attacking") == true)
			{
				attackTimer -= Time.deltaTime;
				if(attackTimer <= 0)
				{
					anim.SetBool("attacking", false);
					attackTimer = attackBaseTime;
				}
			}
		}
	}
}
