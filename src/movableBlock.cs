using UnityEngine;

/// <summary>
/// Push block: a push from the player moves it one tile, once, unless the far side is blocked.
/// Its blockDirectionDetection sensors are numbered 1 top and 4 bottom (vertical), 2 left and
/// 3 right (horizontal).
/// </summary>
public class movableBlock : MonoBehaviour
{
    public bool blockMoved;
    public float tileSize = 1;
    // What stands on each side, indexed by sensor number 1 to 4; entry 0 is unused. A sensor
    // reports blocked as an obstacle enters and free as it leaves, so the reports are counted.
    private int[] blockers = new int[5];

    public void TriggerEnteredVertical(int trigger, bool blocked)
    {
        Count(trigger, blocked);
    }

    public void TriggerEnteredHorizontal(int trigger, bool blocked)
    {
        Count(trigger, blocked);
    }

    void Count(int trigger, bool blocked)
    {
        blockers[trigger] = Mathf.Max(0, blockers[trigger] + (blocked ? 1 : -1));
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player" && !blockMoved)
        {
            // The block moves away from the player along the stronger axis, so the side checked
            // is the one opposite the player.
            Vector3 offset = transform.position - other.transform.position;
            Vector3 direction;
            int farSide;
            if (Mathf.Abs(offset.x) > Mathf.Abs(offset.y))
            {
                direction = offset.x > 0 ? Vector3.right : Vector3.left;
                farSide = offset.x > 0 ? 3 : 2;
            }
            else
            {
                direction = offset.y > 0 ? Vector3.up : Vector3.down;
                farSide = offset.y > 0 ? 1 : 4;
            }
            if (blockers[farSide] == 0)
            {
                transform.position += direction * tileSize;
                blockMoved = true;
            }
        }
    }
}
