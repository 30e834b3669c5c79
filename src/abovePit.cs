using UnityEngine;

/// <summary>
/// Holds the player controller's onPlatform flag true while the player overlaps this trigger, and
/// clears it on exit.
/// </summary>
public class abovePit : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
         playerController.pCon.onPlatform = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            playerController.pCon.onPlatform = false;
        }
    }

    /// <summary>
    /// Stay sets the flag again on each physics step, so it comes back even if something else
    /// cleared it while the player is still inside.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            playerController.pCon.onPlatform = true;
        }
    }
}
