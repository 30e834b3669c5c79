/*
 * Shows an item's stats in a hover panel. Only one tooltip is kept: a later instance is already
 * activated by the time its Start runs. It passes its item to the existing tooltip, which rebuilds
 * its text, and then destroys its own parent.
 */
using UnityEngine;
using TMPro;

public class ToolTip : MonoBehaviour
{
    public Item item;
    private string data;
    private GameObject tooltip;
    public static ToolTip tool;
    public TextMeshProUGUI toolText;

    void Start()
    {
        if (tool == null)
        {
            tool = this;
        }
        else if (tool != this)
        {
            tool.item = item;
            tool.ConstructDataString();
            Destroy(transform.parent.gameObject);
        }
        tooltip = this.gameObject;
    }

    public void Activate(Item item)
    {
        this.item = item;
        ConstructDataString();
    }

    public void Deactivate()
    {
        Destroy(transform.parent.gameObject);
    }

    public void ConstructDataString()
    {
        data = "<color=white>" + item.Title + "</color> \n";
        if (item.Consumable)
        {
            data += "<color=green>Consumable</color> \n";
        }
        // Vitality reads as flat hit points on equipment and as a percentage on consumables: 25
        // shows "Hp: 25" or "Health restored: 25% ".
        if (item.Vitality != 0 && !item.Consumable)
        {
            data += ("Hp: "+item.Vitality+"  ");
        }
        else if (item.Vitality != 0 && item.Consumable)
        {
            data += ("Health restored: " + item.Vitality + "% ");
        }
        if (item.Defense != 0)
        {
            data += ("Armor: " + item.Defense+"  ");
        }
        data = (data + "\n" + item.Description);
        if (item.Value != 0)
        {
            data = (data + "\n \n Value: " + item.Value);
        }
        toolText.text = data;
    }

}
