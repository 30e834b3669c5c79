/*
 * Fires when the player enters the trigger collider, or at Start if the event numbered
 * eventTriggerID is already recorded. TriggerActivation calls PauseEverything unless skipPause is
 * set, then starts a 1.5 second timer. When it runs out, Update calls PauseEverything a second
 * time. If the item and event checks pass, it may use up the item, record the event, and activate
 * or destroy each object in triggeredObject.
 */
using UnityEngine;

public class triggerStep : MonoBehaviour
{

    public GameObject[] triggeredObject;
    public GameObject destroyVfx;
    public bool[] addOrDestroy;
    

    private float pauseTimer;
    private bool triggerActive;
    public bool itemActivatedTrigger;
    public int itemID;
    public Item item;
    public bool skipPause;
    public int eventTriggerID = -1;


    // Start is called before the first frame update
    void Start()
    {
        pauseTimer = 1.5f;

        // The item is looked up once here from itemID, and TriggerActivation later checks the
        // inventory for it.
        item = levelManager.levelMan.inventoryGroup.GetComponent<ItemDatabase>().FetchItemByID(itemID);

        // A value of -1 means no event is linked, so an event recorded earlier replays the switch
        // when the scene loads.
        if(eventTriggerID != -1 && gameEventManager.geMan.EventChecker(eventTriggerID))
        {
            Debug.Log("Event " + eventTriggerID + "is activating this switch/trigger.");

            TriggerActivation();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(triggerActive)
        {

            pauseTimer -= Time.deltaTime;
            if (pauseTimer <= 0)
            {
                if(!skipPause)
                {
                    // Runs once, 1.5 seconds after each activation, because triggerActive is
                    // cleared straight after.
                    gameEventManager.geMan.PauseEverything();
                }
                
                triggerActive = false;
            }
        }
    }

    void TriggerActivation()
    {
        if (!skipPause)
        {
            gameEventManager.geMan.PauseEverything();
        }
        triggerActive = true;
        pauseTimer = 1.5f;

        // && binds tighter than ||, so this passes if the trigger needs no item, the item is held,
        // or the event is already set.
        if(!itemActivatedTrigger || Inventory.inv.CheckIfItemIsInInventory(item) && itemActivatedTrigger || gameEventManager.geMan.EventChecker(eventTriggerID))
        {
            // When the event is already recorded, as on a replay from Start, the held item is not
            // removed again.
            if(itemID > 0 && Inventory.inv.CheckIfItemIsInInventory(item) && !gameEventManager.geMan.EventChecker(eventTriggerID))
            {
                Inventory.inv.RemoveItem(itemID);
            }

            if(eventTriggerID != -1)
            {
                // Recording the event makes the Start check in later loads fire this trigger
                // again.
                gameEventManager.geMan.EventSetter(eventTriggerID);
            }

            for(int i = 0; i < triggeredObject.Length; i++)
            {
                // addOrDestroy needs an entry per triggeredObject. True activates the object, and
                // false destroys it, if still there, with the effect at its spot.
                if(addOrDestroy[i])
                {
                    triggeredObject[i].SetActive(true);
                }
                else if (triggeredObject[i] != null)
                {
                    if (destroyVfx != null)
                    {
                        Instantiate(destroyVfx, triggeredObject[i].transform.position, Quaternion.Euler(Vector3.zero));
                    }
                   
                    Destroy(triggeredObject[i]);
                }
            }
            
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        //if player enters trigger area
        if (other.gameObject.tag == "Player")
        {
            TriggerActivation();


        }
    }
}
