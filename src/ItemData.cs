/*
 * Makes an inventory icon respond to the pointer: a click opens a prompt, hovering opens a
 * tooltip, and dragging moves the icon between slots. Start flags icons placed under a shopUI,
 * which cannot be dragged and get a purchase prompt instead. Slot.OnDrop rewrites slot before
 * OnEndDrag snaps the icon to inv.slots[slot].
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemData : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler,IPointerEnterHandler,IPointerExitHandler,IPointerClickHandler
{
    public Item item;
    public int amount;
    public bool isEquiped = false;
    public int slot=0;
    private ToolTip tooltip;
    private Transform originalParent;
    private Inventory inv;
    private Vector2 offset;

    private Prompt prompt;
    private bool isShop = false;

    void Start()
    {
        inv = Inventory.inv.GetComponent<Inventory>();
        tooltip = Inventory.inv.GetComponent<Inventory>().toolTip.GetComponent<ToolTip>();
        if (GetComponentInParent<shopUI>() != null)
        {
            isShop = true;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
            GameObject promptObject = Instantiate(Inventory.inv.inventoryPrompt, this.transform.position, Quaternion.Euler(Vector3.zero));
            prompt = promptObject.GetComponentInChildren<Prompt>();
            prompt.Activate(item,isShop);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isShop)
        {
            if (item != null)
            {
                // Keeps the grab point under the pointer: with the pointer at (500,300) over an
                // icon at (480,290), the offset is (20,10).
                offset = eventData.position - new Vector2(this.transform.position.x, this.transform.position.y);
                originalParent = this.transform.parent;
                // Moving the icon to its grandparent lifts it out of its slot while it is dragged.
                this.transform.SetParent(transform.parent.parent);
                this.transform.position = eventData.position - offset;
                // Lets the raycast under the pointer reach the Slot beneath, so that slot's OnDrop
                // fires.
                this.GetComponent<CanvasGroup>().blocksRaycasts = false;
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isShop)
        {
            if (item != null)
            {
                this.transform.position = eventData.position - offset;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isShop)
        {
            // The event system raises drop before end drag, so slot already holds the new index
            // when the icon landed on a Slot, or the old index otherwise.
            this.transform.SetParent(inv.slots[slot].transform);
            this.transform.position = inv.slots[slot].transform.position;
            this.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {     
        GameObject tooltipObject = Instantiate(Inventory.inv.toolTip, this.transform.position, Quaternion.Euler(Vector3.zero));
        tooltip = tooltipObject.GetComponentInChildren<ToolTip>();
        tooltip.Activate(item);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
