/*
 * Spawns an optional effect, optionally destroys this object, and switches the sound track
 * whenever triggerTurnOn is called.
 */
using UnityEngine;

public class triggerActivated : MonoBehaviour
{
    public bool triggerStatus;
    public GameObject triggerActivatedVFX;
    public bool destroyObject;
    public int sfxNumber;

    public void triggerTurnOn()
    {
        //if not acitivaed
        if (triggerStatus == true)
        {
            // Only a true status is cleared; a false one stays false, and both branches otherwise
            // do the same work.
            triggerStatus = false;
            if(triggerActivatedVFX != null)
            {
                // The effect is parented here, or beside this object when it is destroyed, so that
                // it outlives it.
                Instantiate(triggerActivatedVFX, gameObject.transform.position, Quaternion.Euler(Vector3.zero), destroyObject ? gameObject.transform.parent : gameObject.transform);
            }
            if (destroyObject)
            {
                Destroy(gameObject);
            }
        }
        else //tunred on
        {  
            if (triggerActivatedVFX != null)
            {
                Instantiate(triggerActivatedVFX, gameObject.transform.position, Quaternion.Euler(Vector3.zero), destroyObject ? gameObject.transform.parent : gameObject.transform);
            }
            if (destroyObject)
            {
                Destroy(gameObject);
            }

        }
        // Destroy takes effect at the end of the frame, so this line still runs after it.
        sfxController.sfxCon.SwitchTrack(sfxNumber);
    }
}
