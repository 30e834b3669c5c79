/*
 * Plays a list of cutscene events one after another when the scene starts, then destroys its own
 * game object. Each event can first show a text object. It then waits for any open dialogue to
 * close. Finally it either plays the attached PlayableDirector's timeline for its full duration,
 * or drives an Animator through an integer parameter until the animator raises a bool flag. Events
 * run in list order because each one is awaited before the next starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class cutSceneManager : MonoBehaviour {
    Animator anim;
    int eventSequence;
    public PlayableDirector pd;
    public bool pause;
    public List<CutSceneEvent> events = new List<CutSceneEvent>();

    void Start() {
        pd = GetComponent<PlayableDirector>();
        StartCoroutine(CutSceneHandler());
    }

    private IEnumerator CutSceneHandler() {
        for (int i = 0; i < events.Count; i++) {
            // Yielding on the nested coroutine holds the loop until event i has finished every one
            // of its waits.
            yield return StartCoroutine(CutScenePlayer(i));
        }
        Destroy(gameObject);
    }

    private IEnumerator CutScenePlayer(int i) {
        if (events[i].text != null) {
            yield return new WaitWhile(() => dialogueManager.dman.dialogueActive);
            events[i].text.SetActive(true);
        }
        
        yield return new WaitForSeconds(.5f);

        yield return new WaitWhile(() => dialogueManager.dman.dialogueActive);

        // The timeline branch wins whenever timeLine is set, even if animatedObject is also
        // assigned; an event with neither set does nothing after the waits.
        if (events[i].timeLine) {
            yield return StartCoroutine(TimelineEventTimer());
        }

        else if (events[i].animatedObject != null && events[i].timeLine == false) {
            anim = events[i].animatedObject.GetComponent<Animator>();
            anim.SetInteger("animSequence", events[i].animationToPlay);
            // The wait depends on the animator setting stateDone itself; animSequence is put back
            // to 0 only after that.
            yield return new WaitUntil(() => anim.GetBool("stateDone"));
            anim.SetInteger("animSequence", 0);
            Debug.Log(events[i].animatedObject.name + " finished playing.");
        }
    }

    private IEnumerator TimelineEventTimer() {
        pd.time = 0;
        pd.Play();
        // With pause set, the root playable runs at speed 0, yet the coroutine still waits the
        // timeline's full duration in seconds.
        if (pause) {
            pd.playableGraph.GetRootPlayable(0).SetSpeed(0);
        }
        float timelineDuration = (float)pd.duration;
        yield return new WaitForSeconds(timelineDuration);
    }
}

[System.Serializable]
public class CutSceneEvent {
    public GameObject text;
    public GameObject animatedObject;
    public int animationToPlay;
    public bool timeLine;
}
