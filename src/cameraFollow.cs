using UnityEngine;

public class cameraFollow : MonoBehaviour
{

    public Transform target;
    public float cameraFollowSpeed = 0.1f;
    Camera myCam;
    public float cameraScale;
    public float cameraStartScale;
    //use this to define the target of the zoom
    public float cameraZoomTarget;
    float distance;

    public int levelWidth;
    public int levelHeight;

    public Vector3 levelStartPos;

    float leftBound;
    float rightBound;
    float topBound;
    float bottomBound;

    private Vector3 pos;

    void Start()
    {
        myCam = GetComponent<Camera>();
        cameraStartScale = cameraScale;
        // Fixed left and top limits; right and bottom come from CameraBoundsUpdate.
        leftBound = 4.86f;
        topBound = -8.5f;
    }

    void Update()
    {
        pos.x = Mathf.Clamp(pos.x, leftBound, rightBound);
        pos.y = Mathf.Clamp(pos.y, bottomBound, topBound);
        pos.z = -10;
    }

    /// <summary>
    /// Call only after Start has cached the camera. Example: levelHeight 30 and orthographicSize 5
    /// give 30 − 5 − 2 = 23, then −23.
    /// </summary>
    public void CameraBoundsUpdate()
    {
        rightBound = levelWidth - 4f;
        bottomBound = levelHeight - myCam.orthographicSize - 2.0f; // The top of the level will be negative, and we offset it by 2.0 to shift the camera slightly
        // Same as negating the value.
        bottomBound = bottomBound - (bottomBound * 2);
    }
}
