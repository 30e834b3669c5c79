/*
 * Pans the main camera to a target point when the player enters this trigger, holds it there, then
 * pans back and removes itself. OnTriggerEnter2D records both end points, turns off the follow
 * script and CinemachineBrain, and sets the shared pauseToggle. Update then lerps toward the
 * target while eventTriggered is set. PauseTimer waits and switches to returnCamera. Update then
 * lerps back, turns both camera controllers on again, clears pauseToggle and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class CameraEventPan : MonoBehaviour
{
    float speed;
    float startTime;
    float journeyLength;
    public Transform Target;
    Vector3 endPos;
    Vector3 startPos;
    GameObject cameraPos;
    bool eventTriggered;
    Camera mainCamera;
    cameraFollow cameraFollowScript;
    bool returnCamera;

    // Start is called before the first frame update
    void Start()
    {
        cameraFollowScript = FindObjectOfType<cameraFollow>();
        cameraPos = GameObject.FindGameObjectWithTag("MainCamera");
        speed = 30f;
    }

    // Update is called once per frame
    void Update()
    {
        if (eventTriggered)
        {
            float distCovered = (Time.time - startTime) * speed;
            // Lerp clamps its fraction to 1, so once time runs past the journey the position lands
            // exactly on endPos and the equality check below can pass.
            float fractionOfJourney = distCovered / journeyLength;
            cameraPos.transform.position = Vector3.Lerp(startPos, endPos, fractionOfJourney);
            if (cameraPos.transform.position == endPos)
            {
               
                // PauseTimer clears eventTriggered on its first step, so this block starts the
                // coroutine only once per pan.
                StartCoroutine(PauseTimer(2));
                
            }
        }
        if (returnCamera)
        {
            float distCovered = (Time.time - startTime) * speed;
            float fractionOfJourney = distCovered / journeyLength;
            cameraPos.transform.position = Vector3.Lerp(endPos, startPos, fractionOfJourney);
            if (cameraPos.transform.position == startPos)
            {
                
                cameraFollowScript.enabled = true;
                cameraPos.GetComponent<CinemachineBrain>().enabled = true;
                gameEventManager.geMan.pauseToggle = false;
                Destroy(this.gameObject);
            }
        }

    }

    private void OnTriggerEnter2D(Collider2D Other)
    {
        if (Other.gameObject.tag == "Player")
        {
            gameEventManager.geMan.pauseToggle = true;
            startTime = Time.time;
            startPos = cameraPos.transform.position;
            // The -10 z offset keeps the camera off the target's own z plane.
            endPos = Target.transform.position + new Vector3(0, 0, -10);
            cameraPos.GetComponent<CinemachineBrain>().enabled = false;
            cameraFollowScript.enabled = false;
            journeyLength = Vector3.Distance(startPos, endPos);
            // Speed is 0.4 of the distance, so each leg lasts about 2.5 seconds whatever its
            // length. For example, 20 units gives speed 8, and the fraction reaches 1 after 2.5
            // seconds.
            speed = journeyLength * .4f;
            eventTriggered = true;
        }
    }
    

    public IEnumerator PauseTimer(float timeToWait)
    {
        eventTriggered = false;
        yield return new WaitForSeconds(timeToWait);
        returnCamera = true;
        startTime = Time.time;
        // The return leg gets a fresh startTime and distance, and it reuses the speed set on
        // entry.
        journeyLength = Vector3.Distance(endPos, startPos);
    }

}
