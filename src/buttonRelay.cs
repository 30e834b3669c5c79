using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Each click on this UI element flips the static menuOpen flag, which every instance shares.
/// </summary>
public class buttonRelay : MonoBehaviour, IPointerClickHandler
{

    public static bool menuOpen;
    public UIManager uiMan;

    void Start()
    {
        // uiMan is taken from the parent hierarchy at start, replacing any value set in the
        // inspector.
        uiMan = GetComponentInParent<UIManager>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!menuOpen)
        {
            menuOpen = true;
        }
        else
        {
            menuOpen = false;
        }
    }

}
