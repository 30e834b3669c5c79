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
        // Wait equals layer 0's state length plus normalizedTime, read in the same frame the
        // trigger is set.
        yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length + anim.GetCurrentAnimatorStateInfo(0).normalizedTime);
    }
    public IEnumerator FadeToBlack()
    {
        anim.SetTrigger("fadeOut");
        yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length + anim.GetCurrentAnimatorStateInfo(0).normalizedTime);
    }
}
