// Test helpers: start the game as the example does and play it with input, frame by frame.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    /// <summary>Every test fails when a script logged an error.</summary>
    public void Dispose() { Assert.Empty(Host.Errors); }

    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "misha-tests", Guid.NewGuid().ToString("N"));

    protected void Start(bool dpad = false) { Example.Start(dpad, 1, SaveDir); }

    /// <summary>Plays one line of the example's input script.</summary>
    protected string Do(string line) { return Example.Run(new System.Collections.Generic.List<string>(line.Split(' '))); }

    protected static void Wait(float seconds) { Host.Run(seconds); }

    /// <summary>Puts the player on a spot, as if it had walked there.</summary>
    protected static void Put(float x, float y)
    {
        var p = playerController.pCon;
        p.transform.position = new Vector3(x, y, 0);
        p.pos = p.transform.position;
        p.lastMove = p.transform.position;
    }

    protected static Vector3 PlayerAt { get { return playerController.pCon.transform.position; } }
    protected static GameObject Find(string name) { return Host.Find(name); }
}
