using System.Collections.Generic;
using UnityEngine;

// THIS SCRIPT REQUIRES A TRIGGER COLLIDER 


public class triggerEnemyDeath : MonoBehaviour
{
    /// <summary>
    /// Entries for killed enemies become null and are pruned in CheckDeaths.
    /// </summary>
    public List<GameObject> enemies = new List<GameObject>(); //any enemies
    public List <TriggeredObject> triggers = new List<TriggeredObject>();
    public bool triggerStarted;
    public bool isQuest;

    private questTracker qt;

    /// <summary>
    /// The tracker is looked up once. If it is missing, quest updates are skipped.
    /// </summary>
    private void Start() {
        if (isQuest) {
            qt = FindObjectOfType<questTracker>();
            if (qt == null) {
                Debug.LogError("Quest Tracker not found. Did you add the quest tracker associated with this?");
            }
        }
    }

    /// <summary>
    /// A boss with an enemyJump in its parents is only added when not mid-jump. All others are
    /// always added. An enemy that enters twice is listed twice.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        //if enemy enters area
        if(other.gameObject.tag == "enemy")
        {
            //if the enemy is a boss
            if(other.gameObject.GetComponent<enemyHealthManager>().isBoss)
            {
                //and if theres a jumper enemy
                if(other.gameObject.GetComponentInParent<enemyJump>() != null)
                {
                    //heck if they are jumping
                    if(!other.gameObject.GetComponentInParent<enemyJump>().isJumping)
                    {
                        //if they are not, add to list
                        enemies.Add(other.gameObject);
                        Debug.Log("Added " + other.gameObject.name + " to the list of enemies to kill.");
                    }
                }
                else
                {
                    enemies.Add(other.gameObject);
                }
            }
            else
            {
                //add to list
                enemies.Add(other.gameObject);
                Debug.Log("Added " + other.gameObject.name + " to the list of enemies to kill.");
            }

            // Set once an enemy is listed, so a jumping boss that was skipped does not start the
            // area. The area cannot fire before any enemy has entered.
            if (enemies.Count > 0)
            {
                triggerStarted = true;
            }

        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        // if enemy leaves area
        if (other.gameObject.tag == "enemy")
        {
            // quest sub-goals
            if (isQuest && qt != null) {
                // Each exit lowers the quest count for that enemy's name by one.
                qt.UpdateQuestProgress(other.gameObject.name, -1);
                Debug.Log("updating quest progress, checking " + other.gameObject.name);
            }

            //if enemy is a jumper
            if(other.gameObject.GetComponent<enemyHealthManager>().isJumper)
            {
                //check if theyre jumping
                if(!other.gameObject.GetComponentInParent<enemyJump>().isJumping)
                {
                    //if theyre not remove
                    enemies.Remove(other.gameObject);
                    // A jumper that leaves mid-jump stays listed, so leaving the area in the air
                    // does not count as gone.
                    Debug.Log("Removed " + other.gameObject.name + " from the list of enemies to kill.");
                }
            }
            else
            {
                //remove from list
                enemies.Remove(other.gameObject);
                Debug.Log(name + ": Removed " + other.gameObject.name + " from the list of enemies to kill.");
            }

            //recheck deaths
            CheckDeaths();
        }
    }

    private void Update()
    {
        CheckDeaths();
    }

    void CheckDeaths()
    {
       
        // Unity's == treats destroyed objects as null, so killed enemies drop out here.
        enemies.RemoveAll(enemy => enemy == null);
        //if enemies is empty
        if (enemies.Count == 0 && triggerStarted)
        {
            Debug.Log("All enemies gone");

            // activated true hides the object, and false shows it. This runs once, since this
            // object is destroyed right after.
            for(int i = 0; i < triggers.Count; ++i)
            {
                if(triggers[i].activated)
                {
                    triggers[i].triggeredObject.SetActive(false);
                }
                else
                {
                    triggers[i].triggeredObject.SetActive(true);
                }
                
            }

            //destroy self
            Destroy(gameObject);
        }
    }


}

[System.Serializable]
public class TriggeredObject
{
    public bool activated;
    public GameObject triggeredObject;
    public bool destroyObject;
    public bool oneTimeSwitch;
    public bool oneTimeActivated;
}
