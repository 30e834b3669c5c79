/*
 * Puts itself under the given canvas and shows its question. When the player's attack hitbox
 * touches it, it shows the prompt and calls the event manager's pause. The yes choice activates a
 * chosen object.
 */
using UnityEngine;
using TMPro;

public class dialogueChoice : MonoBehaviour {

    public GameObject prompt;
    public GameObject activatedObject;
    public GameObject canvas;
    public TextMeshProUGUI textDisplay;
    public string questionString;
    public GameObject yesButton;
    public GameObject noButton;

    // Use this for initialization
    void Start () {
        gameObject.transform.SetParent(canvas.transform);
        // SetParent keeps the world transform by default, which changes local scale under a scaled
        // canvas, so the scale is reset to 1.
        transform.localScale = new Vector3(1,1,1);
        textDisplay.text = questionString;
    }
	
	public void YesChoice ()
    {
        activatedObject.SetActive(true);
    }

    public void NoChoice()
    {
    }
	
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "playerAttackHitBox")
        {
            //open dialogue choice
            prompt.SetActive(true);
            gameEventManager.geMan.pauseToggle = false;
            gameEventManager.geMan.PauseEverything();
        }
    }


}
