using UnityEngine;

/// <summary>
/// Plays one sound effect at a time from sfxList.
/// </summary>
public class sfxController : MonoBehaviour
{
    public static sfxController sfxCon;
    public AudioClip[] sfxList;
    AudioSource source;

    void Awake()
    {
        sfxCon = this;
        source = GetComponent<AudioSource>();
    }

    public void SwitchTrack(int i)
    {
        source.clip = sfxList[i];
        source.Play();
    }
}
