using System.Collections;
using UnityEngine;

public class backpackFound : MonoBehaviour
{
    GameObject inventoryButton;
    public GameObject dialogTriggered;
    public GameObject backpackImage;
    public GameObject inventoryCallToAction;

    void Start()
    {
        // GameObject.Find only finds active objects, so the button must be active in the scene
        // when this runs.
        inventoryButton = GameObject.Find("InventoryButton");
        inventoryButton.SetActive(false);
        dialogTriggered.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            inventoryButton.SetActive(true);
            sfxController.sfxCon.SwitchTrack(2);
            gameEventManager.geMan.pauseToggle = false;
            gameEventManager.geMan.PauseEverything();
            Destroy(backpackImage);
            Instantiate(gameEventManager.geMan.itemPickUpVFX, other.gameObject.transform.position, Quaternion.Euler(Vector3.zero));
            StartCoroutine(Trigger());
        }
    }

    IEnumerator Trigger()
    {
        yield return new WaitForSeconds(.5f);

        dialogTriggered.SetActive(true);
        // The second wait puts half a second between turning on the dialog and the first
        // dialogueActive check.
        yield return new WaitForSeconds(.5f);
        //wait until all dialog boxes are closed to allow the player to move again.
        yield return new WaitWhile(() => dialogueManager.dman.dialogueActive == true);
        inventoryCallToAction.SetActive(true);
        Destroy(this.gameObject);
    }
}
