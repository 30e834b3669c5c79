using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Counts down the goals of one quest, by enemy name or by item id, and shows them in a UI
/// cloned under the canvas. Completing every goal sets eventID.
/// </summary>
public class questTracker : MonoBehaviour
{
    public string questName;
    public List<questGoal> goals;
    public GameObject questUI;
    public GameObject clonedUI;
    public int eventID;
    bool completed;

    void Start()
    {
        clonedUI = Instantiate(questUI, levelManager.levelMan.canvas.transform.position, Quaternion.identity, levelManager.levelMan.canvas.transform);
        ShowProgress();
    }

    public void UpdateQuestProgress(string name, int id)
    {
        // An id of -1 matches by name, so enemy clones count for the goal named after them.
        for (int i = 0; i < goals.Count; i++)
        {
            bool match = id != -1 ? goals[i].itemID == id : name.Replace("(Clone)", "").Trim() == goals[i].goalName;
            if (match && goals[i].amount > 0)
            {
                goals[i].amount--;
            }
        }
        ShowProgress();

        for (int i = 0; i < goals.Count; i++)
        {
            if (goals[i].amount > 0)
            {
                return;
            }
        }
        if (!completed)
        {
            completed = true;
            UIManager.uiMan.statusValue.text = questName + " complete!";
            UIManager.uiMan.statusText.SetActive(true);
            gameEventManager.geMan.EventSetter(eventID);
        }
    }

    void ShowProgress()
    {
        string text = questName;
        for (int i = 0; i < goals.Count; i++)
        {
            text += "\n" + goals[i].goalName + ": " + (goals[i].amount > 0 ? goals[i].amount + " left" : "done");
        }
        clonedUI.GetComponentInChildren<TextMeshProUGUI>().text = text;
    }
}

[System.Serializable]
public class questGoal
{
    public string goalName;
    public int itemID = -1;
    public int amount;
}
