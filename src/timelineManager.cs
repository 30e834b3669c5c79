using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Pauses the game while its timeline plays, and holds the timeline while a dialogue is open.
/// </summary>
public class timelineManager : MonoBehaviour
{
    public static timelineManager tim;
    PlayableDirector director;
    private bool playing;

    void Awake()
    {
        tim = this;
        director = GetComponent<PlayableDirector>();
    }

    public void PauseTimeline(bool hold)
    {
        director.playableGraph.GetRootPlayable(0).SetSpeed(hold ? 0 : 1);
        // A dialogue closed while no timeline plays gives control back to the player.
        if (!hold && !playing)
        {
            gameEventManager.geMan.pauseToggle = false;
        }
    }

    void Update()
    {
        if (director.state == PlayState.Playing)
        {
            playing = true;
            gameEventManager.geMan.pauseToggle = true;
        }
        else if (playing)
        {
            playing = false;
            gameEventManager.geMan.pauseToggle = false;
        }
    }
}
