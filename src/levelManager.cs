using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds each stage from its Levels entry and removes the objects of the stage before.
/// </summary>
public class levelManager : MonoBehaviour
{
    public static levelManager levelMan;
    public bool clickToMove;
    public GameObject canvas;
    public int currentStage;
    public Levels[] levels;
    public GameObject inventoryGroup;
    private List<GameObject> stageObjects = new List<GameObject>();

    void Awake()
    {
        levelMan = this;
    }

    void Start()
    {
        // gameEventManager.Start has already put the saved stage into currentStage.
        StageSelector(currentStage);
    }

    public void StageSelector(int stage)
    {
        // The next floor replaces the last one.
        for (int i = 0; i < stageObjects.Count; i++)
        {
            Destroy(stageObjects[i]);
        }
        stageObjects.Clear();
        currentStage = stage;

        Levels level = levels[stage];
        Spawn(level.tilePrefab);
        Spawn(level.gameObjectsPrefab);
        for (int i = 0; i < level.destructableObjects.Length; i++)
        {
            Spawn(level.destructableObjects[i]);
        }
        for (int i = 0; i < level.monsters.Length; i++)
        {
            Spawn(level.monsters[i]);
        }
        Spawn(level.boss);

        musicController.mcCon.SwitchTrack(level.musicTrack);

        // The player starts the stage where the camera's level data says.
        cameraFollow cf = FindObjectOfType<cameraFollow>();
        playerController.pCon.transform.position = cf.levelStartPos;
        playerController.pCon.pos = cf.levelStartPos;
        playerController.pCon.lastMove = cf.levelStartPos;
        cf.CameraBoundsUpdate();
    }

    void Spawn(GameObject p)
    {
        if (p != null)
        {
            stageObjects.Add(Instantiate(p, p.transform.position, p.transform.rotation));
        }
    }
}
