/*
 * Turns a scene object into a collectible item. Start looks the item up by id in the ItemDatabase,
 * names the object after its title and shows its sprite unless keepSprite is set. When the player
 * touches it, it may fire a game event, then plays effects and a status message. It also adds the
 * item to the inventory, reports quest progress and removes itself.
 */
using UnityEngine;
using TMPro;

public class itemPickup : MonoBehaviour
{
    public int id;
    public Item item;
    public GameObject vfx;
    public bool keepSprite = false;
    public bool isEventTrigger = false;
    public int triggerID = 0;
    public bool isQuestItem;
    // Start is called before the first frame update
    void Start()
    {
        item= levelManager.levelMan.inventoryGroup.GetComponent<ItemDatabase>().FetchItemByID(id);
        this.gameObject.name = item.Title;
        if (GetComponent<SpriteRenderer>() != null && keepSprite==false)
        {
            GetComponent<SpriteRenderer>().sprite = item.Sprite;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (isEventTrigger)
            {
                gameEventManager.geMan.EventSetter(triggerID);
            }
            this.gameObject.name = item.Title;
            Instantiate(vfx, this.transform.position, Quaternion.Euler(Vector3.zero));
            UIManager.uiMan.statusText.SetActive(true);
            UIManager.uiMan.statusValue.text = "Misha found " + this.name + "!";
            sfxController.sfxCon.SwitchTrack(9);
            Inventory.inv.AddItem(id);
            if(isQuestItem)
            {
                FindObjectOfType<questTracker>().UpdateQuestProgress(this.gameObject.name, id);
            }
            Destroy(this.gameObject);
        }
    }
}
