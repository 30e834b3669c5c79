/*
 * Makes an enemy jump onto the player once the player has entered its trigger. A marker,
 * jumpTarget, is dropped at the player's position; after a wind-up the enemy rises to a point five
 * units above the marker, then drops onto it with its body collider off. NextJumpCalculator places
 * the marker when timeBetweenJumps runs out. Update counts down the timers, moves the enemy and
 * handles the landing. The object destroys itself once no enemyHealthManager remains among its
 * children.
 */
using UnityEngine;

public class enemyJump : MonoBehaviour
{
	
	private enemyMovement emove;
	private Animator anim;

	private float jumpTimer;
	public GameObject jumpTarget;
	private GameObject player;
	private float timeBetweenJumps;
	public float speed;
	private float startTime;
	private Vector3 startPos;
	private bool targetPicked;
	public bool isJumping;
	private bool battleStart;
	public BoxCollider2D bodyCollision;
	private Vector3 jumpAim;
	private Vector3 jumpHeight;
	private AudioSource sfx;
	public AudioClip[] sfxList;
	void Start()
    {
		sfx = GetComponent<AudioSource>();
		emove = GetComponentInChildren<enemyMovement>();
		anim = GetComponentInChildren<Animator>();
		player = GameObject.FindGameObjectWithTag("Player");
		timeBetweenJumps = 3;
		// -2 means no jump is pending. NextJumpCalculator sets it to 1.5, and it counts down only
		// while at or above 0. The first value in the range -1 to 0 launches the jump once and
		// resets it to -2.
		jumpTimer = -2;
		speed = 13;
		jumpAim = this.transform.position;
		startPos = this.transform.position;
    }

    void Update()
    {
		if (!gameEventManager.geMan.pauseToggle && battleStart == true)
		{
			NextJumpCalculator();
			//destroy object if enemy has no health script on it
			if (GetComponentInChildren<enemyHealthManager>() == null)
			{
				Destroy(this.gameObject);
			}
			else
			{
				if (timeBetweenJumps >= 0)
				{
					timeBetweenJumps -= Time.deltaTime;
				}
				if (jumpTimer >= 0)
				{
					jumpTimer -= Time.deltaTime;
				}
				if (jumpTimer <= 0 && jumpTimer >= -1)
				{
					jumpTimer = -2;
					anim.SetBool("jumping", true);
					isJumping = true;
					bodyCollision.enabled = false;
					// The apex is set only when the enemy is still where the wind-up began, so the
					// launch fires once per jump.
					if (transform.position == startPos)
					{
						Debug.Log("setting jump height");
						jumpHeight = jumpTarget.transform.position + new Vector3(0, 5, 0);
						jumpAim = jumpHeight;
					}
				}
				//jump up/down
				if (transform.position != jumpAim)
				{
					if (!sfx.isPlaying)
					{
						sfx.clip = sfxList[0];
						sfx.Play();
					}
					transform.position = Vector3.MoveTowards(transform.position, jumpAim, Time.deltaTime * speed);
				}
				//middle of jump
				if (transform.position == jumpHeight)
				{
					jumpAim = jumpTarget.transform.position;
				}
				//end of jump
				if (transform.position == jumpTarget.transform.position && isJumping == true)
				{
					sfx.clip = sfxList[1];
					sfx.Play();
					Instantiate(gameEventManager.geMan.dustBurst, this.gameObject.transform.position, Quaternion.Euler(Vector3.zero));
					jumpTarget.transform.SetParent(this.transform);
					jumpTarget.SetActive(false);
					anim.SetBool("jumping", false);
					bodyCollision.enabled = true;
					isJumping = false;
					jumpTimer = -2;
					timeBetweenJumps = Random.Range(1f, 4f);
					targetPicked = false;
				}
			}
		}
	}

	private void NextJumpCalculator()
	{
		// Standing exactly on the player clears both timers, so the next jump is picked and
		// launched without waiting.
		if(transform.position == player.transform.position)
		{
			timeBetweenJumps = 0;
		}
		if (timeBetweenJumps <= 0 && targetPicked == false)
		{
			//pick jump direction & anim ready
			emove.nextMove = emove.transform.position;
			emove.isMoving = false;
			anim.SetBool("jumping", false);
			anim.SetTrigger("jumpReady");
			jumpTimer = 1.5f;
			jumpTarget.SetActive(true);
			startPos = this.transform.position;
			// The marker is unparented so it stays at the player's position while the enemy moves.
			jumpTarget.transform.SetParent(null);
			jumpTarget.transform.position = player.transform.position;
			targetPicked = true;
		}
		if (transform.position == player.transform.position)
		{
			jumpTimer = 0;		
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.tag == "Player")
		{
			battleStart = true;
			return;
		}
	}
}
