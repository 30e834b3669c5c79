/*
 * Sets its AudioSource volume to defaultAudio times the given level; for example, 0.5 × 0.8 gives
 * 0.4.
 */
using UnityEngine;

public class volumeLevels : MonoBehaviour
{
    AudioSource theAudio;
    float audioLevel;
    public float defaultAudio;

    // Start is called before the first frame update
    void Start()
    {
        theAudio = GetComponent<AudioSource>();
    }

    public void SetAudioLevel(float volume)
    {
        // This covers calls that arrive before Start.
        if(theAudio == null)
        {
            theAudio = GetComponent<AudioSource>();
        }
        audioLevel = (defaultAudio * volume);
        theAudio.volume = audioLevel;
    }
}
