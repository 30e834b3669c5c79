/*
 * Keeps one lasting instance in vman and gives currentVolumeLevel to every volumeLevels found when
 * Start runs. MuteGlobalVolume switches the level between 0 and 1 and records the state in
 * statTracker.
 */
using UnityEngine;

public class volumeManager : MonoBehaviour
{
    public static volumeManager vman;

    /// <summary>
    /// Filled only in Start, so volumeLevels created later are not updated.
    /// </summary>
    public volumeLevels[] audioObjects;

    public float currentVolumeLevel;
    public float MaxVolumeLevel = 1;

    // Start is called before the first frame update
    void Start()
    {
        if (vman == null)
        {
            DontDestroyOnLoad(gameObject);
            vman = this;
        }
        else if (vman != this)
        {

            // Destroy is deferred, so the rest of this Start still runs on the duplicate.
            Destroy(gameObject);

        }

        //find the volume levels for music and sfx
        audioObjects = FindObjectsOfType<volumeLevels>();

        if(statTracker.st.volumeMuted)
        {
            MuteGlobalVolume();
        }
        SetGlobalVolume();


    }

    public void SetGlobalVolume()
    {
        //verify setting maxVolume
        if(currentVolumeLevel > MaxVolumeLevel)
        {
            // Only the upper bound is clamped; for example, 1.4 becomes 1, while negative values
            // pass through.
            currentVolumeLevel = MaxVolumeLevel;
        }
        //set all levels
        for(int i = 0; i < audioObjects.Length; i++)
        {
            audioObjects[i].SetAudioLevel(currentVolumeLevel);
        }
    }
   
    public void MuteGlobalVolume()
    {
        // Unmuting restores 1, not MaxVolumeLevel or the level set before muting.
        if(currentVolumeLevel == 0)
        {
            statTracker.st.volumeMuted = false;
            currentVolumeLevel = 1;
        }
        else
        {
            statTracker.st.volumeMuted = true;
            currentVolumeLevel = 0;
        }
        //sets all volumes
        for (int i = 0; i < audioObjects.Length; i++)
        {
            audioObjects[i].SetAudioLevel(currentVolumeLevel);
        }
    }
}
