/*
 * Drives the yes/no dialog used for inventory items, shop purchases and leaving a floor. Activate
 * records the item and the shop mode, then builds the text and button labels. UseItem carries out
 * the choice shown, and Deactivate destroys the dialog's parent object. The static pr allows one
 * dialog at a time: a later one destroys itself in Start while an earlier one is still alive.
 */
using UnityEngine;
using TMPro;

public class Prompt : MonoBehaviour
{
    private Item item;
    private string data;
    private GameObject prompt;
    public TextMeshProUGUI yesField;
    public TextMeshProUGUI noField;
    private int id;
    public TextMeshProUGUI textString;
    private bool shopPrompt;
    public static Prompt pr;
    public bool levelExit;

    void Start()
    {
        if (pr == null)
        {
            pr = this;
        }
        else if (pr != this)
        {
            Destroy(transform.parent.gameObject);
        }
    }

    public void Activate(Item item,bool isShop)
    {
        if(isShop)
        {
            shopPrompt = true;
        }
        else
        {
            shopPrompt = false;
        }
        this.item = item;
        id = item.ID;
        ConstructDataString();
    }

    public void Deactivate()
    {
        if(shopPrompt)
        {
            shopPrompt = false;
        }
        if(levelExit)
        {

            gameEventManager.geMan.PauseEverything();
        }
        Destroy(transform.parent.gameObject);
    }

    public void ConstructDataString()
    {
        if (levelExit)
        {
            // Floors are shown one-based: currentStage 2 reads "Exit floor 3?".
            int floor = levelManager.levelMan.currentStage + 1;
            data = ("Exit floor " + floor + "?");
                yesField.text = "Yes";
                noField.text = "No";
        }
        else if (shopPrompt)
        {
            data = ("Buy " + item.Title + "?");
            yesField.text = "Yes";
            noField.text = "No";
        }
        else if (item.Consumable && item.Rarity==2)
        {
            data = ("Use ");
            yesField.text = "Yes";
            noField.text = "No";
        }
        else
        {
            data = ("Equip ");
            if (Inventory.inv.EquipmentCheck(id))
            {
                yesField.text = "Unequip";
                noField.text = "Keep";
            }
            else if (Inventory.inv.EquipmentCheck(id) == false)
            {
                yesField.text = "Equip";
                noField.text = "Back";
            }

        }

        // Rarity 1 replaces any Use or Equip wording with a key item notice; otherwise the title
        // is appended to the verb chosen above.
        if (!levelExit && !shopPrompt)
        {
            if (item.Rarity == 1)
            {
                data = ("<color=yellow>" + item.Title + "</color> is a key item.");
                yesField.text = "Ok";
                noField.text = "back";
            }
            else
            {
                data = (data + "<color=white>" + item.Title + "</color>?\n\n\n \n");
            }
        }
        textString.text = data;
    }

    public void UseItem()
    {
        if(levelExit)
        {
            if(FindObjectOfType<questTracker>() != null)
            {
                questTracker qt = FindObjectOfType<questTracker>();
                if(qt.clonedUI != null)
                {
                    Destroy(qt.clonedUI);
                }
            }
            levelManager.levelMan.StageSelector(levelManager.levelMan.currentStage + 1);
            gameEventManager.geMan.PauseEverything();
            Destroy(transform.parent.gameObject);

        }
        else if(shopPrompt)
        {
            FindObjectOfType<shopUI>().Purchase(item);
        }
        else if(item.Rarity == 1)
        {
            // Key items only pause the game here; the item with ID 5 also closes the inventory and
            // starts the teleport coroutine.
            gameEventManager.geMan.pauseToggle = true;
            gameEventManager.geMan.PauseEverything();
            if (item.ID == 5)
            {
                Inventory.inv.InventoryToggle();
                StartCoroutine(gameEventManager.geMan.TeleportToStage());
            }
        }
        else if (item.Consumable && item.Rarity != 1)
        {
            // Healing is a floored percentage of max health: Vitality 25 with max 120 heals 30. At
            // full health nothing happens and the item is kept.
            if (item.Rarity == 2 && playerHealthController.hp.playerCurrentHealth != playerHealthController.hp.playerMaxHealth)
            {
                float percentage = item.Vitality * 0.01f;
                int amountOfHealth = (int)Mathf.Floor(playerHealthController.hp.playerMaxHealth * percentage);
                playerHealthController.hp.PlayerHealed(amountOfHealth);
                Inventory.inv.RemoveItem(item.ID);
            }
        }
        else
        {
            // Equipping a new item first calls EquipItem on the previously recorded one (-1 means
            // none is recorded); an already equipped item gets a single EquipItem call, matching
            // its Unequip label.
            if (!Inventory.inv.EquipmentCheck(id))
            {
                if(Inventory.inv.prevEquipItemID != -1)
                {
                    Inventory.inv.EquipItem(Inventory.inv.prevEquipItemID);
                }
                Inventory.inv.EquipItem(id);
            }
            else if (Inventory.inv.EquipmentCheck(id))
            {
                Inventory.inv.EquipItem(id);
            }
        }
        // Every branch reaches this call, so the dialog closes even when nothing was used.
        Deactivate();
    }
}
