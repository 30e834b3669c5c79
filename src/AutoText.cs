using UnityEngine;
using TMPro;
using System.Collections;
#region SingleStringArray Typewriter Effect

                               /// <summary>
                               /// Types each typewriterText entry in turn, waits for a tap, and
                               /// destroys itself after the last; the array needs at least one
                               /// entry.
                               /// </summary>
                               public class AutoText : MonoBehaviour
{
    public TextMeshProUGUI textBox;
    public string[] typewriterText = { "1. Rovan's super awesome custom typewriter script", "2. You can click to skip to the next text", "3.All text is stored in a single string array", "4. Ok, now we can continue", "5. End Kappa" };
    int currentlyDisplayingText = 0;
    public AudioSource typewriterSound;

        void Awake()
    {
        StartCoroutine(AnimateText());
    }


    IEnumerator SkipToNextText()
    {
        // When Coroutine is called mid-typing, show us the text
        // then stop the Coroutine that's typing the rest
        StopCoroutine("AnimateText");
        GetComponent<TextMeshProUGUI>().text = typewriterText[currentlyDisplayingText];
        currentlyDisplayingText++;

                //This waitforseconds function is actually a delay to see the full text before it's removed.  May want to adjust
                //if the text is longer.
        yield return new WaitForSeconds(.5f);
        yield return new WaitUntil(() => Input.GetMouseButtonDown(0));
            if (currentlyDisplayingText >= typewriterText.Length)
            {
                currentlyDisplayingText = 0;
                Destroy(gameObject);
            }
        StartCoroutine(AnimateText());
    }

    IEnumerator AnimateText()
    {
        // Runs to Length inclusive so the final Substring(0, i) shows the whole string.
        for (int i = 0; i < (typewriterText[currentlyDisplayingText].Length + 1); i++)
        {
                // These if statements target the <> things any style code needs.  If it's missing, the text won't show up
            //This makes sure we are targeting a character that exists before trying to look at it
            if (i + 1 <= typewriterText[currentlyDisplayingText].Length && typewriterText[currentlyDisplayingText].Substring(i, 1) == "<")
            {
                // Jumps i to the closing '>' so half-typed tags never reach the text box; this
                // pass leaves the text unchanged.
                while (typewriterText[currentlyDisplayingText].Substring(i, 1) != ">") { i++; } //This auto skips past all the <> chunks. 
            }
            else
            {
                GetComponent<TextMeshProUGUI>().text = typewriterText[currentlyDisplayingText].Substring(0, i);
            }

            if (typewriterSound.isPlaying == false)
            typewriterSound.Play();

            yield return new WaitForSeconds(0.02f);
            // Taps during the first ten characters do not cut typing short.
            if (Input.GetMouseButtonDown(0) && i > 10)
            {
                    break;
            }

        }
        // Appended to the stored entry itself, so the hint stays part of that string from now on.
        typewriterText[currentlyDisplayingText] += " \n \n <size=9><align=right>tap to continue...</size></align>";
        StartCoroutine(SkipToNextText());
    }
}
#endregion
