/*
 * Moves an enemy in straight steps once the player is within 10 units. While the enemy is stopped
 * it counts down timeBetweenMove, then MoveDecider sets nextMove: toward the player along the
 * wider axis when within detectRange, otherwise a random one- or two-unit step that never reverses
 * the last one, cleared by a raycast. Update walks to nextMove while spaceFree is set, and
 * arriving clears the move. Collisions and player hits push the enemy half a unit away from where
 * it faces. For bosses only nextMove is pinned, and only while the parent enemyJump is jumping.
 */
using UnityEngine;

public class enemyMovement : MonoBehaviour
{
	private Rigidbody2D myRigidBody;
	private Animator enemyAnim;

	private float moveSpeed;
	public float moveSpeedTop;
	public float moveSpeedBottom;
	public bool isMoving;

	public float timeBetweenMove;
	private float timeBetweenMoveCounter;

	public Vector3 moveDirection;

	private float randomTemp;

	public Transform target;
	private float distance;
	public int detectRange;
	private int startRoaming;

	public bool onPlatform;
	private int skipChoice;
	private int directionChoice;

	public Vector3 nextMove;
	private bool spaceFree;
	public bool isBoss;



	void Start()
	{
		myRigidBody = GetComponent<Rigidbody2D>();
		enemyAnim = GetComponent<Animator>();
		if (enemyAnim == null)
		{
			enemyAnim = GetComponentInChildren<Animator>();
		}			
		timeBetweenMoveCounter = timeBetweenMove;
		target = GameObject.FindGameObjectWithTag("Player").transform;
		startRoaming = 10;
		moveSpeed = Random.Range(moveSpeedBottom, moveSpeedTop);
		nextMove = this.transform.position + Vector3.left;
	}

	void Update()
	{
		if (!gameEventManager.geMan.pauseToggle)
		{
			if (isBoss == true)
			{
				if (GetComponentInParent<enemyJump>().isJumping == true)
				{
					timeBetweenMoveCounter = timeBetweenMove;
					nextMove = this.transform.position;
				}
			}
			else
			{
				distance = Vector3.Distance(target.transform.position, this.transform.position);
				if (distance <= startRoaming)
				{
					// Plays the attack animation within 2.3 units of the player.
					if (distance <= 2.3f)
					{
						enemyAnim.SetBool("isAttacking", true);
					}
					else
					{
						enemyAnim.SetBool("isAttacking", false);
					}

					if (isMoving == false)
					{
						timeBetweenMoveCounter -= Time.deltaTime;
					}
					// A new move is chosen only when none is pending.
					if (timeBetweenMoveCounter <= 0 && spaceFree == false)
					{
						timeBetweenMoveCounter = timeBetweenMove;
						MoveDecider();
					}
					if (spaceFree == true && transform.position != nextMove)
					{
						isMoving = true;
						enemyAnim.SetBool("isWalking", true);
						transform.position = Vector3.MoveTowards(transform.position, nextMove, Time.deltaTime * moveSpeed);
					}
					// Exact arrival ends the move and restarts the countdown.
					if (transform.position == nextMove)
					{
						enemyAnim.SetBool("isWalking", false);
						isMoving = false;
						spaceFree = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Keeps the player's x and the current y, so the step is horizontal and runs to the player's
	/// column. The facing follows the step's sign.
	/// </summary>
	private void MoveTowardPlayerX()
	{
		nextMove.y = this.transform.position.y;
		enemyAnim.SetFloat("input_y", 0);
		if (nextMove.x - this.transform.position.x < 0)
		{
			enemyAnim.SetFloat("input_x", -1);
		}
		else
		{
			enemyAnim.SetFloat("input_x", 1);

		}
	}
	private void MoveTowardPlayerY()
	{
		nextMove.x = this.transform.position.x;
		enemyAnim.SetFloat("input_x", 0);
		if (nextMove.y - this.transform.position.y < 0)
		{
			enemyAnim.SetFloat("input_y", -1);
		}
		else
		{
			enemyAnim.SetFloat("input_y", 1);
		}
	}

	private void MoveDecider()
	{
		spaceFree = false;

		//try to move toward player
		if (!isBoss && distance <= detectRange)
		{
			nextMove = target.position;
			// The larger gap picks the axis; the sign of the movement comes later from nextMove.
			float tempX = Mathf.Abs(nextMove.x - this.transform.position.x);
			float tempY = Mathf.Abs(nextMove.y - this.transform.position.y);
			// If the enemy is already level with the player on one axis, it moves along the other.
			if (tempY == 0)
			{
				MoveTowardPlayerX();
			}
			else if (tempX == 0)
			{
				MoveTowardPlayerY();
			}
			else
			{
				if (tempY > tempX)
				{
					MoveTowardPlayerY();
				}
				else
				{
					MoveTowardPlayerX();
				}
			}
			spaceFree = true;
			return;
		}

		// Random.Range(1, 5) yields 1 to 4, and the step is 1 or 2 units.
		directionChoice = Random.Range(1, 5);
		int randomMoveDistance = Random.Range(1, 3);
		// skipChoice holds the opposite of the previous direction, so a random move never turns
		// straight back.
		while (directionChoice == skipChoice)
		{
			directionChoice = Random.Range(1, 5);
		}

		// Until the last line, nextMove holds an offset rather than a position.
		switch (directionChoice)
			{
				case 1:
					skipChoice = 3;
					nextMove = Vector3.up * randomMoveDistance;
					break;
				case 2:
					skipChoice = 4;
					nextMove = Vector3.right * randomMoveDistance;
					break;
				case 3:
					skipChoice = 1;
					nextMove = Vector3.down * randomMoveDistance;
					break;
				case 4:
					skipChoice = 2;
					nextMove = Vector3.left * randomMoveDistance;
					break;
				default:
					break;
			}
			// The facing takes the raw offset, so a two-unit step up sets input_y to 2.
			enemyAnim.SetFloat("input_x", nextMove.x);
			enemyAnim.SetFloat("input_y", nextMove.y);

		//raycast check
		RaycastHit2D hit = Physics2D.Raycast(this.transform.position, nextMove, randomMoveDistance + 0.4f);

		if (hit.collider == null || hit.collider.tag == "Player")
		{
			spaceFree = true;
		}
		else
		{
			spaceFree = false;
		}
		nextMove += this.transform.position;
	}

	void FreezeMovement()
	{
		moveDirection = this.transform.position;
		enemyAnim.StopPlayback();
		isMoving = false;
		enemyAnim.SetBool("isWalking", false);
	}

	private void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.tag != "Player")
		{
			spaceFree = true;
			// Negates the facing direction, which is input minus twice input, one step back from
			// where the enemy stands.
			nextMove = this.transform.position + new Vector3(enemyAnim.GetFloat("input_x") - enemyAnim.GetFloat("input_x") * 2, enemyAnim.GetFloat("input_y") - enemyAnim.GetFloat("input_y") * 2, 0);
		}
		if (other.gameObject.tag == "enemy")
		{
			// A touching enemy is made very heavy so it cannot be shoved. Its mass goes back to 1
			// when the contact ends.
			other.rigidbody.mass = 1000;
		}
		if (other.gameObject.tag == "Player" || other.gameObject.tag == "enemy" || other.gameObject.tag == "playerAttackHitBox")
		{
			enemyKnockBack();
		}
	}

	private void OnCollisionExit2D(Collision2D other)
	{
		if (other.gameObject.tag == "enemy")
		{
			other.rigidbody.mass = 1;
		}
		if (other.gameObject.tag != "Player")
		{
			// Leaving anything but the player triggers a new decision at once.
			MoveDecider();
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.tag == "playerAttackHitBox" || other.gameObject.tag == "Player")
		{
			enemyKnockBack();
		}
	}

	public void enemyKnockBack()
	{
		if(isBoss == false)
		{
				
			// Half the opposite of the facing: facing (1, 0) gives (-0.5, 0), and after a random
			// step with facing (0, 2) it gives (0, -1).
			float x = enemyAnim.GetFloat("input_x") - enemyAnim.GetFloat("input_x") * 2;
			float y = enemyAnim.GetFloat("input_y") - enemyAnim.GetFloat("input_y") * 2;
			x = x * 0.5f;
			y = y * 0.5f;

			// A 0.75-unit ray checks the space behind. If it is clear, the enemy hops there and
			// cancels its move; otherwise it picks a new move.
			RaycastHit2D check = Physics2D.Raycast(this.transform.position, new Vector2(x, y), 0.75f);

			if (check.collider == null)
			{
				this.transform.position += new Vector3(x, y, 0);
				nextMove = this.transform.position;
				enemyAnim.SetBool("isWalking", false);
				isMoving = false;
				spaceFree = false;
			}
			else
			{
				Debug.Log("knockback collider on '" + this.gameObject.name + "' hit '" + check.collider.gameObject.name + "'.");
				MoveDecider();
			}
		}
	}
}
