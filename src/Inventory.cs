/*
 * Keeps the player's inventory as two index-aligned lists: slots holds the slot GameObjects and
 * items holds the Item in each one. Start builds slotAmount empty slots and fetches the item
 * database from levelManager. AddItem and RemoveItem change an entry and its icon together. Every
 * lookup first finds the index whose item ID matches, then reads the ItemData on child 0 of that
 * slot. EquipItem adds or removes the item's stat bonuses on the player through the playerStats
 * and playerHealthController singletons.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's item slots. Sits on the object named "Inventory"; items[i] is the item whose icon
/// is child 0 of slots[i], and ID -1 marks an empty slot.
/// </summary>
public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach the inventory from their Start. If more than one
    /// Inventory wakes, the last one wins.
    /// </summary>
    public static Inventory inv;
    public GameObject inventoryPanel;
    public GameObject slotPanel;
    public GameObject inventorySlot;
    public GameObject inventoryItem;
    public GameObject toolTip;
    public GameObject inventoryPrompt;
    public int slotAmount = 8;
    /// <summary>
    /// slots and items are only filled in Start and always grow together, so index i in one list
    /// matches index i in the other. slotAmount has no effect after Start.
    /// </summary>
    public List<GameObject> slots = new List<GameObject>();
    public List<Item> items = new List<Item>();
    public int prevEquipItemID = -1;
    ItemDatabase database;

    void Awake()
    {
        inv = this;
    }

    void Start()
    {
        // AddItem reads database, so items can only be added once Start has run.
        database = levelManager.levelMan.inventoryGroup.GetComponent<ItemDatabase>();
        for (int i = 0; i < slotAmount; i++)
        {
            items.Add(new Item());
            // Each slot is parented to slotPanel and gets its index through Slot.id, matching its
            // place in the lists.
            slots.Add(Instantiate(inventorySlot, slotPanel.transform.position, Quaternion.Euler(Vector3.zero), slotPanel.transform));
            slots[i].GetComponent<Slot>().id = i;
            slots[i].name = "Slot " + i;
        }
    }

    public void AddItem(int id)
    {
        // The id must exist in the database, because FetchItemByID gives null for an unknown one.
        Item itemToAdd = database.FetchItemByID(id);
        // The check compares IDs only, so any held item with the same ID counts.
        if (itemToAdd.Stackable && CheckIfItemIsInInventory(itemToAdd))
        {
            // A stackable item already held only counts up.
            ItemData data = FindItemData(id);
            data.amount++;
            // The count label is child 0 of the item icon. A stack going from 1 to 2 shows "2".
            data.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = data.amount.ToString();
        }
        else
        {
            // Otherwise the item takes the first free slot.
            for (int i = 0; i < items.Count; i++)
            {
                // Slots are tried in index order. When none is empty, the loop ends and nothing is
                // added.
                if (items[i].ID == -1)
                {
                    items[i] = itemToAdd;
                    GameObject itemObject = Instantiate(inventoryItem, slots[i].transform.position, Quaternion.Euler(Vector3.zero), slots[i].transform);
                    ItemData data = itemObject.GetComponent<ItemData>();
                    data.item = itemToAdd;
                    data.amount = 1;
                    data.slot = i;
                    itemObject.GetComponent<Image>().sprite = itemToAdd.Sprite;
                    itemObject.name = itemToAdd.Title;
                    break;
                }
            }
        }
    }

    public void RemoveItem(int id)
    {
        for (int i = 0; i < items.Count; i++)
        {
            // Only the first slot holding the ID is changed, because of the break below.
            if (items[i].ID == id)
            {
                ItemData data = slots[i].transform.GetChild(0).GetComponent<ItemData>();
                if (data.amount > 1)
                {
                    // With amount 3, one removal leaves 2 and the label shows "2". Going from 2 to
                    // 1 clears the label.
                    data.amount--;
                    // A single item shows no count.
                    data.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = data.amount > 1 ? data.amount.ToString() : "";
                }
                else
                {
                    Destroy(data.gameObject);
                    // A fresh Item puts the empty marker back, so AddItem can reuse the slot.
                    items[i] = new Item();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Puts the item on, or takes it off when it is already on. Its defense counts as armor and
    /// its vitality as max health.
    /// </summary>
    public void EquipItem(int id)
    {
        // The item must be held. FindItemData gives null when no slot has the ID.
        ItemData data = FindItemData(id);
        data.isEquiped = !data.isEquiped;
        if (data.isEquiped)
        {
            playerStats.pStats.armor += data.item.Defense;
            playerHealthController.hp.playerMaxHealth += data.item.Vitality;
            prevEquipItemID = id;
        }
        else
        {
            playerStats.pStats.armor -= data.item.Defense;
            playerHealthController.hp.playerMaxHealth -= data.item.Vitality;
            // Health is clamped when the maximum drops. With max 120 and current 115, taking off
            // an item with 20 vitality leaves max 100, so current becomes 100.
            if (playerHealthController.hp.playerCurrentHealth > playerHealthController.hp.playerMaxHealth)
            {
                playerHealthController.hp.playerCurrentHealth = playerHealthController.hp.playerMaxHealth;
            }
            // This is cleared whenever any item comes off, whichever item was equipped last.
            prevEquipItemID = -1;
        }
    }

    public bool EquipmentCheck(int id)
    {
        ItemData data = FindItemData(id);
        // An item that is not held counts as not equipped.
        return data != null && data.isEquiped;
    }

    public bool CheckIfItemIsInInventory(Item item)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].ID == item.ID)
            {
                return true;
            }
        }
        return false;
    }

    public void InventoryToggle()
    {
        inventoryPanel.SetActive(!inventoryPanel.activeSelf);
        // The pause flag follows the panel: opening the inventory pauses, closing it unpauses.
        gameEventManager.geMan.pauseToggle = inventoryPanel.activeSelf;
    }

    /// <summary>
    /// Returns the ItemData of the first slot whose item has this ID, or null when there is none.
    /// </summary>
    ItemData FindItemData(int id)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].ID == id)
            {
                return slots[i].transform.GetChild(0).GetComponent<ItemData>();
            }
        }
        return null;
    }
}
