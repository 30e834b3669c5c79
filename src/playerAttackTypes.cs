using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps one attack active at a time. The index into playerAttacks and attackSprite is the attack
/// number, so both arrays must keep the same order.
/// </summary>
public class playerAttackTypes : MonoBehaviour
{
    public static playerAttackTypes pat;
    public GameObject[] playerAttacks;
    public int attackNumber;
    public Image[] attackSprite;

    // os where the button images are placed. Object order has waves first then hydro, and it has to match with the number assigned to the attack. Waves = 1, hydrodynamics = 2;
    private void Start()
    {
        pat = this;
        // Hides the button of an attack whose unlock event is not set yet, making it fully
        // transparent.
        if (!gameEventManager.geMan.EventChecker(3))
        {
            attackSprite[1].color = new Color32(255, 255, 255, 0);
        }
        if (!gameEventManager.geMan.EventChecker(4))
        {
            attackSprite[2].color = new Color32(255, 255, 255, 0);
        }
    }

    //This function controls the currently active player attack.
    public void PlayerAttackSelector(int attackMove)
    {
        // A locked attack can't be chosen; the current one stays active and nothing else changes.
        if (!gameEventManager.geMan.EventChecker(3) && attackMove == 1)
        {
            return;
        }
        if (!gameEventManager.geMan.EventChecker(4) && attackMove == 2)
        { return; }

        sfxController.sfxCon.SwitchTrack(2);
        // Greys out and disables the old attack before attackNumber is overwritten, since after
        // that the old index is lost.
        attackSprite[attackNumber].color = new Color32(111, 111, 111, 255);
        playerAttacks[attackNumber].SetActive(false);
        attackNumber = attackMove;
        attackSprite[attackNumber].color = new Color32(255, 255, 255, 255);
        playerAttacks[attackMove].SetActive(true);
        Debug.Log("changing done" + attackMove);
    }
}
