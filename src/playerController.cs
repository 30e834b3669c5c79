/*
 * Moves the player on a half-unit grid by steering a target position, pos, that the transform
 * walks toward on each physics step. levelManager's clickToMove flag picks one of two input
 * schemes: a dpad and keyboard scheme, or a tap-and-hold scheme that compares the pointer to the
 * screen centre. The animator floats input_x and input_y hold the facing direction, and the step,
 * dash, attack and knockback code read them back. dpadTimer tells a short tap (attack) from a held
 * press (walk), and lastMove keeps the cell being left so FixPosition can snap back after a
 * collision.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.Image;

public class playerController : MonoBehaviour
{
    /// <summary>
    /// Set in Start; the projectile and health scripts reach this instance through it.
    /// </summary>
    public static playerController pCon;
    public Animator anim;
    public float speed;
    public Vector2 lastMove;
    public GameObject target, dpad;
    /// <summary>
    /// Pointer offset from the screen centre in pixels, rewritten while the button is held;
    /// StandardMove steps along whichever axis is larger.
    /// </summary>
    public Vector3 distance;
    /// <summary>
    /// Counts down while input is held. At or below 1 walking is allowed, and a release while it is
    /// still above 1 counts as a tap.
    /// </summary>
    public float dpadTimer;
    public bool onPlatform;
    private AudioSource footstep;
    /// <summary>
    /// idleTimer counts down to the idle animation. distanceCap is written into the stepped axis of
    /// distance as plus or minus 1.
    /// </summary>
    private float moveTimer, idleTimer, distanceCap = 1f;
    private Vector3 screenCenter, touch;
    private bool isMoving;
    /// <summary>
    /// Walk target: a world position normally, but a local position while onPlatform is true.
    /// </summary>
    public Vector3 pos;
    public bool disableMove;
    public GameObject flames;
    /// <summary>
    /// While above zero, playerKnockedBack does nothing, which gives about 0.55 s between
    /// knockbacks.
    /// </summary>
    private float invincibleTimer;
    public GameObject fingerTrail;
    /// <summary>
    /// Marks that a finger trail has been spawned for the current press; trailPos holds that
    /// instance.
    /// </summary>
    private bool trailRunning;
    private GameObject trailPos;

    // used for dash button and scale
    private Vector3 playerScale;
    public bool dashOn;

    private void Start()
    {
        // for dash
        pCon = this;
        // Base scale that the dash pulse grows from and shrinks back to.
        playerScale = transform.localScale;

        // Integer division, so 1920x1080 gives (960, 540); pointer offsets are measured from this
        // point.
        screenCenter = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        anim = GetComponent<Animator>();
        // Starts the player facing right, so a dash or step has a direction before any input.
        anim.SetFloat("input_x", 1);
        // Above 1, so the first 0.35 s of a press count toward a tap before any step can start.
        dpadTimer = 1.35f;
        onPlatform = false;
        footstep = GetComponent<AudioSource>();
        idleTimer = 8;
        // The target starts at the spawn point, so the player does not move until input changes
        // it.
        pos = transform.position;
    }

    void FixedUpdate()
    {
        if (invincibleTimer > 0f)
        {
            invincibleTimer -= Time.deltaTime;
        }
        if (levelManager.levelMan.clickToMove)
        {
            dpad.SetActive(true);

        }
        else
        {
            dpad.SetActive(false);
            // Only in the tap scheme, and only while dpadTimer is between -1 and 0, the trail flag
            // is cleared so that the next press spawns a fresh trail.
            if (dpadTimer <= 0 && dpadTimer >= -1)
            {
                trailRunning = false;
            }
        }
        // When paused or disabled, only the walking animation is stopped; pos is kept, so movement
        // resumes toward it afterwards.
        if (!gameEventManager.geMan.pauseToggle && !disableMove)
        {
            if (idleTimer > 0)
            {
                idleTimer -= Time.deltaTime;
            }
            // With no input for about 7 to 8 seconds the idle animation plays; any press clears it
            // again.
            if (idleTimer <= 0f)
            {
                anim.SetBool("idleAnimation", true);
            }
            if (levelManager.levelMan.clickToMove)
            {
                DpadControls();
            }
            else
            {
                StandardMove();
            }
        }
        else
        {
            PlayerStopMoving();
        }
    }

    //controls for the new dpad-like control scheme
    public void DpadControls()
    {
        // Each new step resets dpadTimer to 1, so it only falls below zero after input has been
        // held for over a second without a step starting, because the player has not reached pos.
        // The player is then snapped back to the last cell.
        if (dpadTimer < 0 && !onPlatform)
        {
            FixPosition();
        }
        if (Input.GetMouseButtonUp(0))
        {
            // After a release the next press needs 0.25 s of holding before walking starts.
            dpadTimer = 1.25f;
            idleTimer = 7;
        }

        // On a platform pos is a local position, so it is compared with and moved in localPosition
        // instead.
        if (transform.position != pos && !onPlatform)
        {
            isMoving = true;
            idleTimer = 7;
            transform.position = Vector3.MoveTowards(transform.position, pos, Time.deltaTime * speed);
        }
        else if (transform.localPosition != pos && onPlatform)
        {
            isMoving = true;
            idleTimer = 7;
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, pos, Time.deltaTime * speed);
        }
        else
        {
            isMoving = false;
            anim.SetBool("isWalking", false);
        }
        // Z only attacks while standing still.
        if (!isMoving && Input.GetKey(KeyCode.Z))
        {
            AttackButton();
        }

        if (Input.GetMouseButton(0) || Input.anyKey)
        {
            anim.SetBool("idleAnimation", false);
            dpadTimer -= Time.deltaTime;
        }


        // Steps and the walking animation need the press to have been held long enough to bring
        // the timer to 1 or below.
        if (dpadTimer <= 1)
        {
            if (!footstep.isPlaying)
            {
                footstep.Play();
            }
            //sets walking animation
            anim.SetBool("isWalking", true);

            // A new half-unit step is queued only once the player sits exactly on pos. Facing (1,
            // 0) adds (0.5, 0, 0), and lastMove records the cell being left.
            if (Input.anyKey && transform.position == pos && !onPlatform)
            {
                dpadTimer = 1f;
                lastMove = new Vector2(transform.position.x, transform.position.y);
                pos += new Vector3(anim.GetFloat("input_x"), anim.GetFloat("input_y"), 0) / 2;
            }
            else if (Input.anyKey && transform.localPosition == pos && onPlatform)
            {
                // On a platform no lastMove or timer reset happens; the snap-back above is skipped
                // there anyway.
                pos += new Vector3(anim.GetFloat("input_x"), anim.GetFloat("input_y"), 0) / 2;
            }

        }
        else
        {
            isMoving = false;
            anim.SetBool("isWalking", false);
        }

        // WASD only turns the player; the turn takes effect on the next queued step, since the
        // step above has already read the facing.
        if (Input.GetKey(KeyCode.W))
        {
            anim.SetFloat("input_x", 0);
            anim.SetFloat("input_y", 1);
        }
        else if (Input.GetKey(KeyCode.S))
        {
            anim.SetFloat("input_x", 0);
            anim.SetFloat("input_y", -1);
        }
        else if (Input.GetKey(KeyCode.A))
        {
            anim.SetFloat("input_x", -1);
            anim.SetFloat("input_y", 0);
        }
        else if (Input.GetKey(KeyCode.D))
        {
            anim.SetFloat("input_x", 1);
            anim.SetFloat("input_y", 0);
        }
    }

    //player attack
    public void AttackButton()
    {
        // Pressing attack again during an attack clears the flag instead of starting another
        // coroutine.
        if (!anim.GetBool("isAttacking"))
        {
            StartCoroutine(PlayerAttack());
        }
        else
        {
            anim.SetBool("isAttacking", false);
        }
    }
    public void DoggoDash()
    {
        Vector3 dogDash = transform.position;

        // A dash needs a non-idle, unpaused player and no dash already in progress; dashOn stays
        // set until PlayerScale finishes.
        if (!anim.GetBool("idleAnimation") && !gameEventManager.geMan.pauseToggle && !dashOn)
        {
            Vector2 dir = new Vector3(anim.GetFloat("input_x"), anim.GetFloat("input_y"));
            // Casts 2.9 units along the facing. If nothing is hit the target is 3 units away; if
            // something is hit the player stops one unit short of the hit point. Facing right from
            // x = 0 with a hit at x = 2 gives x = 1.
            RaycastHit2D dash = Physics2D.Raycast(transform.position, dir, 2.9f);
            if(dash.collider == null)
            {
                Instantiate(gameEventManager.geMan.itemPickUpVFX, transform.position, Quaternion.Euler(Vector3.zero));

                StartCoroutine(PlayerScale());
                dogDash = new Vector3(transform.position.x + dir.x * 3f, transform.position.y + dir.y * 3, transform.position.z);
            }
            else
            {
                // The Vector2 result becomes a Vector3 with z set to 0.
                dogDash = dash.point - dir;
            }
            // Moves only part of the way now. Setting pos lets the regular per-step movement carry
            // the player the rest of the way to the dash target.
            transform.position = Vector3.MoveTowards(transform.position, dogDash, Time.deltaTime * 90);

            pos = dogDash;
            sfxController.sfxCon.SwitchTrack(0);
        }
    }

    IEnumerator PlayerScale()
    {
        // While set, this blocks another dash, makes FixPosition do nothing and makes
        // PlayerDamaged ignore hits.
        dashOn = true;
        StartCoroutine(UIManager.uiMan.DashButtonColor());

       

        transform.localScale = playerScale;
        // Grows the scale by 0.04 per physics step, about five steps and roughly +0.2 in total.
        for (float i = playerScale.x; i < playerScale.x + 0.2f; i += 0.04f)
        {
            transform.localScale += new Vector3(0.04f, 0.04f);
            yield return new WaitForFixedUpdate();


        }

        // Shrinks back. X is clamped to exactly the base scale so the inequality check can end.
        while(transform.localScale != playerScale)
        {
            transform.localScale -= new Vector3(0.04f, 0.04f);
            if (transform.localScale.x < playerScale.x)
            {
                transform.localScale = playerScale;
            }
            yield return new WaitForFixedUpdate();

        }
        // Short cooldown after the pulse before another dash is allowed.
        yield return new WaitForSeconds(.25f);

        dashOn = false;
    }
    //New movement script for the tap and swipe movement. No longer uses a virtual joystick. 
    public void StandardMove()
    {
        // Steps only once the last step has arrived and the press has been held long enough
        // (dpadTimer below 1).
        if (Input.GetMouseButton(0) && transform.position == pos && dpadTimer < 1)
        {
            anim.SetBool("isAttacking", false);
            // Spawns one finger trail per press at depth 3 in front of the camera, then makes it
            // follow the pointer. If the trail has been destroyed, a new one is spawned.
            if (!trailRunning)
            {
                trailRunning = true;
                trailPos = Instantiate(fingerTrail, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 3)), Quaternion.Euler(Vector3.zero));
            }
            else if(trailPos != null)
            {
                trailPos.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 3));
            }
            else
            {
                trailPos = Instantiate(fingerTrail, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 3)), Quaternion.Euler(Vector3.zero));
            }

            lastMove = new Vector2(transform.position.x, transform.position.y);
            anim.SetBool("isWalking", true);
            if (!footstep.isPlaying)
            {
                footstep.Play();
            }
            // Uses the distance stored on the previous call. Because distance is screenCenter
            // minus touch, a touch at (1500, 540) with centre (960, 540) gives (-540, 0), so the
            // player steps right and faces input_x = 1. Offsets within 0.1 pixel do nothing.
            if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y))
            {
                distance.y = 0;
                anim.SetFloat("input_y", 0);
                if (distance.x > .1f)
                {
                    distance.x = distanceCap;
                    pos += Vector3.left / 2;
                    anim.SetFloat("input_x", -1);
                }
                if (distance.x < -.1f)
                {
                    distance.x = distanceCap * -1;
                    pos += Vector3.right / 2;
                    anim.SetFloat("input_x", 1);
                }
            }
            else
            {
                distance.x = 0;
                anim.SetFloat("input_x", 0);
                if (distance.y > .1f)
                {
                    distance.y = distanceCap;
                    pos += Vector3.down / 2;
                    anim.SetFloat("input_y", -1);
                }
                if (distance.y < -.1f)
                {
                    distance.y = distanceCap * -1;
                    pos += Vector3.up / 2;
                    anim.SetFloat("input_y", 1);
                }
            }
        }

        // Refreshes the hold countdown and the pointer offset that the next call steps on.
        if (Input.GetMouseButton(0))
        {
            dpadTimer -= Time.deltaTime;
            anim.SetBool("idleAnimation", false);
            idleTimer = 7;
            touch = Input.mousePosition;
            distance = screenCenter - touch;
            distance.z = 0;
        }
        // A release while the timer is still above 1 is a tap: the player turns toward the tap
        // side and attacks. The 1.35 reset gives the next tap a window of 0.35 s.
        if (Input.GetMouseButtonUp(0) && dpadTimer > 1f)
        {
            idleTimer = 7;
            dpadTimer = 1.35f;
            if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y))
            {
                anim.SetFloat("input_y", 0);
                if (distance.x < 0)
                {
                    anim.SetFloat("input_x", 1);
                }
                else
                {
                    anim.SetFloat("input_x", -1);
                }
            }
            else
            {
                anim.SetFloat("input_x", 0);
                if (distance.y < 0)
                {
                    anim.SetFloat("input_y", 1);
                }
                else
                {
                    anim.SetFloat("input_y", -1);
                }
            }
            StartCoroutine(PlayerAttack());
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A release after walking leaves only 0.25 s for the next press to count as a tap.
            dpadTimer = 1.25f;
        }

        // isMoving is decided before moving. This scheme always moves in world space, even on a
        // platform.
        if (transform.position != pos)
        {
            isMoving = true;
        }
        else
        {
            isMoving = false;
            anim.SetBool("isWalking", false);
        }
        transform.position = Vector3.MoveTowards(transform.position, pos, Time.deltaTime * speed);
    }


    void PlayerStopMoving()
    {
        anim.SetBool("isWalking", false);
    }

    void AttackAnimationComplete()
    {
        anim.SetBool("isAttacking", false);
    }


    //used when the player collides with an enemy to get knocked back. 
    public void playerKnockedBack(float X = -1, float Y = -1)
    {
        // Only off a platform and outside the cooldown. If both offsets lie inside (-1, 1) they
        // become (1, 1); the result is then quartered, so (2, 0) pushes 0.5 right and (0.3, -0.2)
        // pushes (0.25, 0.25). pos is not changed, so the movement code then walks the player back
        // toward pos.
        if (!onPlatform && invincibleTimer <= 0)
        {
            if (X < 1 && X > -1 && Y < 1 && Y > -1)
            {
                X = 1;
                Y = 1;
            }
            invincibleTimer = .55f;
            anim.SetBool("isWalking", false);
            X /= 4;
            Y /= 4;
            transform.position += new Vector3(X, Y, 0);
        }
    }

    IEnumerator PlayerAttack()
    {
        anim.SetBool("isWalking", false);
        anim.SetBool("isAttacking", true);
        // Only attack number 1 spawns flames, 0.2 s later, at the position of attack object 1;
        // other attacks only set the animation flags.
        if (GetComponent<playerAttackTypes>().attackNumber == 1)
        {
            yield return new WaitForSeconds(.2f);
            Instantiate(flames, GetComponent<playerAttackTypes>().playerAttacks[1].transform.position, Quaternion.Euler(Vector3.zero));
        }
    }

    //calls a function to correct the position of the player if they collide with an immoveable object. 
    private void OnCollisionEnter2D(Collision2D other)
    {
        // Any collision snaps the player back to the last cell, except with a movableBlock whose
        // blockMoved is false.
        if (!other.gameObject.GetComponent<movableBlock>() || other.gameObject.GetComponent<movableBlock>().blockMoved)
        {
            FixPosition();
        }
    }

    public void FixPosition()
    {
        // Skipped during a dash so the dash target is kept. pos is reset too, so the player does
        // not walk back into the obstacle.
        if (!dashOn)
        {
            pos = new Vector3(lastMove.x, lastMove.y, transform.position.z);
            transform.position = new Vector3(lastMove.x, lastMove.y, transform.position.z);
        }
    }
    
    /// <summary>
    /// detects when the player has collided with a collectible, or a level exit. 
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Coins are counted and destroyed, exits stop the walk and open the exit prompt, and
        // checkpoints save the game each time one is entered.
        if (other.gameObject.tag == "coin")
        {
            statTracker.st.CollectCoin();
            Destroy(other.gameObject);
            sfxController.sfxCon.SwitchTrack(7);
            Instantiate(gameEventManager.geMan.itemPickUpVFX, transform.position, Quaternion.Euler(Vector3.zero));

        }
        else if (other.gameObject.tag == "exit")
        {
            PlayerStopMoving();
            UIManager.uiMan.LevelExitPrompt();
        }
        else if(other.gameObject.tag == "checkpoint")
        {
            UIManager.uiMan.statusText.SetActive(true);
            UIManager.uiMan.statusValue.text = "Checkpoint";
            gameEventManager.geMan.Save();
        }
    }

    //easystar movement - ignore.
    public void AStarMove(Vector3 touch, Vector3 distance)
    {

        // Turns the player toward the touch along the larger axis. A tie, or a touch exactly at
        // the centre on that axis, leaves the facing unchanged.
        if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y))
        {
            if (touch.x < screenCenter.x)
            {
                anim.SetFloat("input_x", -1);
                anim.SetFloat("input_y", 0);
            }
            else if (touch.x > screenCenter.x)
            {
                anim.SetFloat("input_x", 1);
                anim.SetFloat("input_y", 0);
            }
        }
        else if (Mathf.Abs(distance.y) > Mathf.Abs(distance.x))
        {

            if (touch.y < screenCenter.y)
            {
                anim.SetFloat("input_y", -1);
                anim.SetFloat("input_x", 0);
            }
            else if (touch.y > screenCenter.y)
            {
                anim.SetFloat("input_y", 1);
                anim.SetFloat("input_x", 0);
            }
        }
    }

}
