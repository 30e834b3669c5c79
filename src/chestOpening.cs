/*
 * A chest opened by the player's attack hitbox. It either spawns a random number of coins or puts
 * an item pickup at the player's position. Its triggerID is recorded, so on later loads it starts
 * opened and cannot open again.
 */
using UnityEngine;

public class chestOpening : MonoBehaviour
{
    Animator anim;
    public GameObject openVFX;
    bool chestOpened;
    public GameObject chestItem;
    public int itemID;
    GameObject player;
    public int triggerID;
    public bool giveCoins;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        player = GameObject.FindGameObjectWithTag("Player");
        // With triggerID 0 the saved check is skipped and the chest starts closed on every load,
        // though opening still records ID 0.
        if (triggerID != 0)
        {
            if (gameEventManager.geMan.EventChecker(triggerID) == true)
            {
                anim.Play("chestAnimation");
                chestOpened = true;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "playerAttackHitBox" && chestOpened == false)
        {
            anim.Play("chestAnimation");
            sfxController.sfxCon.SwitchTrack(9);
            Instantiate(openVFX, transform.position, Quaternion.Euler(Vector3.zero));
            if (giveCoins == true)
            {
                // Random.Range with ints excludes the maximum, giving 9 to 17 coins.
                int coinCount = Random.Range(9, 18);
                StartCoroutine(gameEventManager.geMan.CoinSpawn(this.transform.position, coinCount, .05f));
            }
            else
            {
                // The pickup appears on the player instead of the chest and gets its item id set.
                GameObject pickup = Instantiate(chestItem, player.transform.position, Quaternion.Euler(Vector3.zero));
                pickup.GetComponent<itemPickup>().id = itemID;
                UIManager.uiMan.statusText.SetActive(true);
                // Unity names an instantiated copy after its prefab with "(Clone)" appended, and
                // that name is what shows here.
                UIManager.uiMan.statusValue.text = "Misha found " + pickup.name + "!";
            }
            chestOpened = true;
            gameEventManager.geMan.EventSetter(triggerID);
        }
    }

}
