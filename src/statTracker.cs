using UnityEngine;

/// <summary>
/// Counts coins, kills and deaths, and remembers whether the sound is muted.
/// </summary>
public class statTracker : MonoBehaviour
{
    public static statTracker st;
    public int coins;
    public int kills;
    public int deaths;
    public bool volumeMuted;

    void Awake()
    {
        st = this;
    }

    public void CollectCoin()
    {
        coins++;
    }

    public void KillCounter()
    {
        kills++;
    }

    public void DeathCounter()
    {
        deaths++;
    }
}
