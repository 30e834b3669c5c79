/*
 * Moves a segmented enemy one unit at a time. At start the head spawns bodyCount pieces in a line
 * to its left, under the head's parent, and the last piece gets the tail sprite. MoveDecider picks
 * a direction that is not the reverse of the last one and checks by raycast that both that step
 * and a random further step are clear. It then records each piece's target as the position of the
 * piece ahead, turns the sprites and plays the matching animation. After moveTimer runs out,
 * Update drops destroyed pieces and moves the head and body until the tail arrives, then decides
 * again. Hitting anything but the player snaps the whole snake back.
 */
using System.Collections.Generic;
using UnityEngine;

public class snakeMonster : MonoBehaviour
{
    public GameObject bodyPiece;
    private List<GameObject> bodyParts = new List<GameObject>();
    public Sprite tail;
    public int bodyCount;
    private Vector3 lastMove;
    private Vector3 nextMove;
    private Vector3 followingMove;
    private float speed = 3.5f;
    private float moveTimer = 2;
    private bool isMoving;
    private Animator anim;
    /// <summary>
    /// Always holds one entry more than bodyParts. Entry 0 is the head's position at the start of
    /// the move, and entry i is the target of piece i, which is where the piece ahead of it stood.
    /// </summary>
    private List<Vector3> bodyMove = new List<Vector3>();

    //direction choice
    private int skipChoice;
    private int directionChoice;

    void Start()
    {
        anim = GetComponent<Animator>();
        nextMove = Vector3.right;
        Vector3 tempNext = this.transform.position + Vector3.left;
        bodyMove.Add(this.transform.position);
        // Each piece is one unit further left: a head at (0, 0) with bodyCount 3 gets pieces at
        // (-1, 0), (-2, 0) and (-3, 0).
        for (int i = 0; i < bodyCount; i++) //spawn pieces
        {
            GameObject body = Instantiate(bodyPiece, tempNext, Quaternion.Euler(Vector3.zero));
            tempNext += Vector3.left;
            bodyParts.Add(body);
            bodyMove.Add(bodyParts[i].transform.position);
            body.name = "Body " + i;
            // Parenting to the head's parent keeps the pieces from being carried along by the
            // head's own transform.
            bodyParts[i].transform.SetParent(gameObject.transform.parent.transform);
        }
        // Expects bodyCount to be at least 1, since the tail is the last piece.
        bodyParts[bodyCount-1].GetComponent<SpriteRenderer>().sprite = tail;
    }

    void Update()
    {
        if (!gameEventManager.geMan.pauseToggle)
        {
            // Starts at 2 as a delay before the first move. After each decision it is set to 0,
            // and after a collision to 0.1.
            if (moveTimer > 0)
            {
                moveTimer -= Time.deltaTime;
            }
            if (moveTimer <= 0)
            {
                // Pieces destroyed since the last frame are dropped before the snake moves or
                // decides its next move, so neither touches them; the last one left is the tail.
                for (int i = bodyParts.Count - 1; i >= 0; i--)
                {
                    if (bodyParts[i] == null)
                    {
                        bodyParts.RemoveAt(i);
                        // Removing the matching bodyMove entry makes the next piece target the
                        // position the lost piece held, so it closes the gap.
                        bodyMove.RemoveAt(i);
                    }
                }
                if (bodyParts.Count > 0)
                {
                    bodyParts[bodyParts.Count - 1].GetComponent<SpriteRenderer>().sprite = tail;
                }
                if (isMoving)
                {
                    //initial move
                    // With no body left, the head's own arrival ends the move.
                    if (bodyParts.Count > 0 ? bodyParts[bodyParts.Count - 1].transform.position != bodyMove[bodyParts.Count - 1] : transform.position != nextMove)
                    {
                        //head
                        transform.position = Vector3.MoveTowards(transform.position, nextMove, Time.deltaTime * speed);
                        //body
                        for (int i = 0; i < bodyParts.Count; i++)
                        {
							

							//hold prevents the snake from teleporting if in middle of move and a part of the body is destroyed
							if (bodyParts[i] == null)
							{
                                bodyParts.RemoveAt(i);
                                bodyMove.RemoveAt(i);
								bodyParts[bodyParts.Count - 1].GetComponent<SpriteRenderer>().sprite = tail;
							}
							// Each piece moves at the head's speed toward the position of the
							// piece ahead.
							bodyParts[i].transform.position = Vector3.MoveTowards(bodyParts[i].transform.position, bodyMove[i], Time.deltaTime * speed);

                        }
                    }
                    //waiting for turns
                    else
                    {
                        // The tail has reached its target, so the next frame decides a new move.
                        isMoving = false;
                    }
                }
                //restart move
                else
                {
                    // If the decision fails, isMoving stays false and the decision is retried on
                    // the next frame.
                    MoveDecider();
                    moveTimer = 0;
                }
            }
        }
    }

    private void MoveDecider()
    {
        directionChoice = Random.Range(1, 5);
        // If the draw is the reverse of the last direction, this frame gives up and tries again on
        // the next.
        if (directionChoice == skipChoice)
        {
            return;
        }
        switch (directionChoice)
        {
            case 1:                     
                skipChoice = 3;
                nextMove = Vector3.up;
                break;
            case 2:
                skipChoice = 4;
                nextMove = Vector3.right;
                break;
            case 3:
                skipChoice = 1;
                nextMove = Vector3.down;
                break;
            case 4:
                skipChoice = 2;
                nextMove = Vector3.left;
                break;
        }

        lastMove = this.transform.position;
        // A 1.1-unit ray checks that the one-unit step is clear.
        RaycastHit2D hit = Physics2D.Raycast(this.transform.position, nextMove, 1.1f);
        if(hit.collider == null)
        {
            // A further direction is drawn and checked from the cell after the step, so the snake
            // only moves where it could keep going. followingMove is not used for the move itself.
            directionChoice = Random.Range(1, 5);
            if (directionChoice == skipChoice)
            {
                return;
            }
            switch (directionChoice)
            {
                case 1:
                    followingMove = Vector3.up;
                    break;
                case 2:
                    followingMove = Vector3.right;
                    break;
                case 3:
                    followingMove = Vector3.down;
                    break;
                case 4:
                    followingMove = Vector3.left;
                    break;
                default:
                    break;
            }
            hit = Physics2D.Raycast(nextMove + this.transform.position, followingMove, 1.1f);
            if (hit.collider == null)
            {
                isMoving = true;
                bodyMove[0] = this.transform.position;
                for (int i = 0; i < bodyParts.Count; i++)
                {
                    bodyMove[i+1] = bodyParts[i].transform.position;
                    // Points from the piece's target back to the piece. flipX is set when the
                    // target lies to the left or below, and vertical moves rotate the piece by 90
                    // degrees.
                    Vector3 direction = bodyParts[i].transform.position - bodyMove[i];
                    if(Mathf.Abs(direction.x) > Mathf.Abs(direction.y)) //this tree is checking which direction is faster or in front of the next, as well as its sprite X / Y direction
                    {
                        if(direction.x > 0)
                        {
                            bodyParts[i].GetComponent<SpriteRenderer>().flipX = true;
                        }
                        else
                        {
                            bodyParts[i].GetComponent<SpriteRenderer>().flipX = false;
                        }
                        bodyParts[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    }
                    else
                    {
                        if (direction.y > 0)
                        {
                            bodyParts[i].GetComponent<SpriteRenderer>().flipX = true;
                        }
                        else
                        {
                            bodyParts[i].GetComponent<SpriteRenderer>().flipX = false;
                        }
                        bodyParts[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    }
                }
                // The animation is chosen while nextMove is still a unit direction. The next line
                // turns it into a world position.
                if (nextMove == Vector3.right) { anim.Play("centipedeAnimationRight"); }
                else if (nextMove == Vector3.left) { anim.Play("centipedeAnimationLeft"); }
                if (nextMove == Vector3.up) { anim.Play("centipedeAnimationUp"); }
                else if (nextMove == Vector3.down) { anim.Play("centipedeAnimationDown"); }
                nextMove += this.transform.position;
            }
            else { isMoving = false; }
        }
        else { isMoving = false; }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag != "Player")
        {
            // Hitting anything other than the player snaps the head back to where the move began
            // and retries shortly after; a body on the move steps back with it, so that no piece
            // ends on the head.
            nextMove = new Vector3(lastMove.x, lastMove.y, this.transform.position.z);
            this.transform.position = new Vector3(lastMove.x, lastMove.y, this.transform.position.z);
            moveTimer = 0.1f;
            for (int i = 0; isMoving && i < bodyParts.Count; i++)
            {
                if (bodyParts[i] != null)
                {
                    // bodyMove[i + 1] is where this piece stood when the move began.
                    bodyParts[i].transform.position = bodyMove[i + 1];
                }
            }
            isMoving = false;
        }
    }
}
