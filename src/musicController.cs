using UnityEngine;

/// <summary>
/// Loops one music track; asking for the track already playing leaves it running.
/// </summary>
public class musicController : MonoBehaviour
{
    public static musicController mcCon;
    public AudioClip[] trackList;
    AudioSource source;

    void Awake()
    {
        mcCon = this;
        source = GetComponent<AudioSource>();
    }

    public void SwitchTrack(int i)
    {
        if (source.clip == trackList[i] && source.isPlaying)
        {
            return;
        }
        source.clip = trackList[i];
        source.loop = true;
        source.Play();
    }
}
