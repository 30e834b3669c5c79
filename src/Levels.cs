/*
 * Serializable per-level setup: prefabs, monsters, destructible objects, boss, event trigger
 * flags, level ID and music track index.
 */
using UnityEngine;

[System.Serializable]
public class Levels
{  public GameObject tilePrefab;
    public GameObject gameObjectsPrefab;
    public GameObject[] destructableObjects;
    public GameObject[] monsters;
    public int levelID;
    public bool[] eventTriggers;
    public GameObject boss;
    public int musicTrack;
}
