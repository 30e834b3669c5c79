/*
 * Moves this object toward a target point, giving it a lagging follow. The point is re-read from
 * the follow target only after a delay has counted down. Unless xyFollow is set, the object keeps
 * its own height.
 */
using UnityEngine;

public class delayedFollowPlayer : MonoBehaviour {
    public GameObject followTarget;
    Vector3 distance;
    public float speed;
    public float moveDelay;
    Vector3 target;
    float moveDelayTimer;
    bool switchSides;
    public bool followCheck;
    public bool xyFollow;

    void Start() {
        if (followTarget == null) {
            followTarget = GameObject.FindGameObjectWithTag("Player");
        }
        target = followTarget.transform.position;
        target.y = transform.position.y;
    }

    void FixedUpdate() {
        if (!gameEventManager.geMan.pauseToggle && followCheck) {
            distance = followTarget.transform.position - transform.position;
            // Once the horizontal gap exceeds one unit, the countdown starts and keeps running
            // until the target is refreshed, even if the gap shrinks again.
            if (Mathf.Abs(distance.x) > 1) {
                switchSides = true;
            }
            if (switchSides) {
                moveDelayTimer -= Time.deltaTime;
            }
            // moveDelayTimer starts at 0, so the first unpaused FixedUpdate refreshes the target
            // at once; after that it refreshes every moveDelay seconds of counting.
            if (moveDelayTimer <= 0) {
                switchSides = false;
                target = followTarget.transform.position;
                if (!xyFollow) {
                    target.y = transform.position.y;
                }
                moveDelayTimer = moveDelay;
            }
            transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * speed);
        }
    }
}
