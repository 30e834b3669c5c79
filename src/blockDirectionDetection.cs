/*
 * Acts as one side sensor of a parent movableBlock. It tells the parent whether its side is
 * blocked by anything that is not the player or an enemy, or touched by the player. Triggers 1 and
 * 4 report through TriggerEnteredVertical and 2 and 3 through TriggerEnteredHorizontal. Nothing is
 * reported once the parent's blockMoved is set.
 */
using UnityEngine;

public class blockDirectionDetection : MonoBehaviour
{
    /// <summary>
    /// Values 1 to 4 pick the side pair. The default 0 matches neither pair, so such a sensor
    /// reports nothing.
    /// </summary>
    public int trigger = 0;
    private movableBlock triggerSide;
    private bool vBlock;
    private bool hBlock;

    void Start()
    {
        triggerSide = GetComponentInParent<movableBlock>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!triggerSide.blockMoved)
        {
            if (trigger == 4 || trigger == 1)
            {
                // Any other tag counts as an obstacle and marks this side blocked.
                if (other.gameObject.tag != "Player" && other.gameObject.tag != "enemy")
                {
                    vBlock = true;
                    triggerSide.TriggerEnteredVertical(trigger, true);
                }
                else if (vBlock == false && other.gameObject.tag == "Player")
                {
                    triggerSide.TriggerEnteredVertical(trigger, false);
                }
            }

            if (trigger == 2 || trigger == 3)
            {
                if (other.gameObject.tag != "Player" && other.gameObject.tag != "enemy")
                {
                    hBlock = true;
                    triggerSide.TriggerEnteredHorizontal(trigger, true);
                }
                else if (hBlock == false && other.gameObject.tag == "Player")
                {
                    triggerSide.TriggerEnteredHorizontal(trigger, false);
                }
            }
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (!triggerSide.blockMoved)
        {
            // Player and enemy exits report nothing, so only an obstacle leaving frees the side.
            if (other.gameObject.tag != "Player" && other.gameObject.tag != "enemy")
            {
                if (trigger == 4 || trigger == 1)
                {

                    // An obstacle leaving clears this side's flag and reports the side as free.
                    vBlock = false;
                    triggerSide.TriggerEnteredVertical(trigger, false);
                }



                if (trigger == 2 || trigger == 3)
                {
                    hBlock = false;
                    triggerSide.TriggerEnteredHorizontal(trigger, false);

                }

            }
        }
    }
}
