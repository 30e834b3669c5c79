/*
 * Runs the shared dialogue box. ShowBox opens it and pauses the game or the timeline, then types
 * the current page of a string array step by step with a sound each step. A click after the tenth
 * character, or after the page ends, shows the whole page; after 0.4 s, another click makes
 * NextPage move the page index and name plate on. After the last page, textDone lets Update close
 * the box on the next click, reset the index and unpause. Other scripts wait on dialogueActive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class dialogueManager : MonoBehaviour {
    public static dialogueManager dman;
    public GameObject dialogueBox;
    public TextMeshProUGUI dText;
    public bool dialogueActive;
    int currentlyDisplayingText;
    bool textDone;
    AudioSource typewriterSound;

    public GameObject namePlate;
    public TextMeshProUGUI name;
    public TextMeshProUGUI nameShadow;
    Animator anim;

    void Start() {
        dman = this;
        typewriterSound = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
    }

    void Update() {
        if (dialogueActive && textDone && Input.GetMouseButtonDown(0)) {
            dialogueActive = false;
            textDone = false;
            namePlate.SetActive(false);
            currentlyDisplayingText = 0;
            dialogueBox.SetActive(false);
            dText.text = string.Empty;
            // If a timelineManager is in the scene, the timeline resumes and pauseToggle is left
            // as it is.
            if (FindObjectOfType<timelineManager>() != null) {
                timelineManager.tim.PauseTimeline(false);
            }
            else {
                gameEventManager.geMan.pauseToggle = false;
            }
        }
    }

    public void ShowBox(int id, string[] dialog, string[] names = null) {
        anim.Play("dialog_animation");
        // names[0] is checked but names[currentlyDisplayingText] is shown; Update resets that
        // index to 0 when a dialogue closes.
        if(names != null && names[0] != string.Empty){
            namePlate.SetActive(true);
            this.name.text = names[currentlyDisplayingText];
            nameShadow.text = names[currentlyDisplayingText];
        }
        dialogueActive = true;
        dialogueBox.SetActive(true);
        if (FindObjectOfType<timelineManager>() != null) {
            timelineManager.tim.PauseTimeline(true);
        }
        StartCoroutine(AnimateText(dialog, names));
        gameEventManager.geMan.pauseToggle = true;
    }

    private IEnumerator AnimateText(string[] typewriterText, string[] names = null) {
        // i runs up to Length inclusive, so the last Substring(0, i) is the full page: "abc" shows
        // "", "a", "ab", "abc".
        for (int i = 0; i <= typewriterText[currentlyDisplayingText].Length; i++) {

            // On '<' the index jumps to the next '>' without changing the text, so rich-text tags
            // appear whole and not letter by letter.
            if (i + 1 <= typewriterText[currentlyDisplayingText].Length && typewriterText[currentlyDisplayingText].Substring(i, 1) == "<") {
                while (typewriterText[currentlyDisplayingText].Substring(i, 1) != ">") {
                    i++;
                }
            }
            else {
                dText.text = typewriterText[currentlyDisplayingText].Substring(0, i);
            }
            typewriterSound.Play();
            yield return new WaitForSeconds(0.02f);
            // Clicks during the first ten characters don't skip; with 0.02 s steps that is at
            // least 12 steps, or 0.24 s.
            if (Input.GetMouseButtonDown(0) && i > 10) {
                Debug.Log("Skipping to next text.");
                StartCoroutine(SkipToNextText(typewriterText, names));
                yield break;
            }
        }
        yield return new WaitUntil(() => Input.GetMouseButtonDown(0));
        StartCoroutine(SkipToNextText(typewriterText, names));
    }

    private IEnumerator SkipToNextText(string[] typewriterText, string[] names = null) {
        StopCoroutine("AnimateText");
        // The whole page appears at once, tags included.
        dText.text = string.Empty + typewriterText[currentlyDisplayingText];
        yield return new WaitForSeconds(0.4f);
        yield return new WaitUntil(() => Input.GetMouseButtonDown(0));
        NextPage(typewriterText, names);
    }

    public void NextPage(string[] typewriterText, string[] names = null) {
        // Stops the coroutine chain that led here before starting the next page's typing.
        StopAllCoroutines();
        // The index never passes Length, and names are read only while it is still a valid page.
        if (currentlyDisplayingText < typewriterText.Length) {
            currentlyDisplayingText++;
            if (names != null && currentlyDisplayingText < typewriterText.Length) {
                if (names[currentlyDisplayingText] != string.Empty) {
                    namePlate.SetActive(true);
                    this.name.text = names[currentlyDisplayingText];
                    nameShadow.text = names[currentlyDisplayingText];
                }
                else {
                    namePlate.SetActive(false);
                }
            }
        }

        // textDone does not close the box itself; Update does that on the next click.
        if (currentlyDisplayingText >= typewriterText.Length) {
            textDone = true;
        }
        else {
            StartCoroutine(AnimateText(typewriterText, names));
        }
    }
}
