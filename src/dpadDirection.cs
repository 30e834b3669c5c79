/*
 * When a pointer enters this on-screen d-pad piece, it writes its fixed direction values into the
 * player's animator inputs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class dpadDirection : MonoBehaviour, IPointerEnterHandler
{
    public float input_x;
    public float input_y;

    public void OnPointerEnter(PointerEventData eventData)
    {
        playerController.pCon.anim.SetFloat("input_x", input_x);
        playerController.pCon.anim.SetFloat("input_y", input_y);
    }
}
