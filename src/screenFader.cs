using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class screenFader : MonoBehaviour
{
    Animator anim;
	/// <summary>
	/// Fades need Start to run first; anim is null before.
	/// </summary>
	void Start () {
        anim = GetComponent<Animator>();	
	}

    public IEnumerator FadeToClear()
    {
        anim.SetTrigger("fadeIn");
        // The animator takes the trigger in its own update, so the fade's state is read at the end
        // of the frame; the wait is what is left of it.
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length * (1 - anim.GetCurrentAnimatorStateInfo(0).normalizedTime));
    }
    public IEnumerator FadeToBlack()
    {
        anim.SetTrigger("fadeOut");
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length * (1 - anim.GetCurrentAnimatorStateInfo(0).normalizedTime));
    }
}
