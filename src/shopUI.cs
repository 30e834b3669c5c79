/*
 * Builds a shop window under the level canvas at Start, with one icon in itemHolder for each ID in
 * itemsForSale. The icons use Inventory's item prefab and the shared ItemDatabase. Purchase takes
 * the price from statTracker's coins and adds the item through Inventory.AddItem. CloseShop
 * destroys the window. Start relies on Inventory.inv already being set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop window. Its item icons sit inside it, so ItemData opens Buy prompts and does not drag.
/// </summary>
public class shopUI : MonoBehaviour
{
    public int[] itemsForSale;
    public GameObject itemHolder;
    public TextMeshProUGUI statusText;

    void Start()
    {
        transform.SetParent(levelManager.levelMan.canvas.transform);
        // SetParent keeps world scale by default, which changes the local scale under a scaled
        // canvas, so the scale is reset to 1.
        transform.localScale = new Vector3(1, 1, 1);
        ItemDatabase database = levelManager.levelMan.inventoryGroup.GetComponent<ItemDatabase>();
        for (int i = 0; i < itemsForSale.Length; i++)
        {
            Item item = database.FetchItemByID(itemsForSale[i]);
            GameObject itemObject = Instantiate(Inventory.inv.inventoryItem, itemHolder.transform.position, Quaternion.Euler(Vector3.zero), itemHolder.transform);
            ItemData data = itemObject.GetComponent<ItemData>();
            data.item = item;
            data.amount = 1;
            itemObject.GetComponent<Image>().sprite = item.Sprite;
            itemObject.name = item.Title;
        }
    }

    public void Purchase(Item item)
    {
        // An exact price is allowed: with 10 coins and a value of 10, the purchase goes through
        // and leaves 0.
        if (statTracker.st.coins >= item.Value)
        {
            statTracker.st.coins -= item.Value;
            Inventory.inv.AddItem(item.ID);
            statusText.text = "Misha bought " + item.Title + "!";
        }
        else
        {
            statusText.text = "Not enough coins.";
        }
    }

    public void CloseShop()
    {
        Destroy(gameObject);
    }
}
