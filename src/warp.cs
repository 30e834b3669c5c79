/*
 * Checks for the player entering its trigger collider but does nothing.
 */
using UnityEngine;


public class warp : MonoBehaviour
{


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
        }
    }
}
