/*
 * Once at start, sets this camera's viewport rect so the picture keeps the
 * aspectWidth:aspectHeight ratio, letterboxing or pillarboxing the rest of the screen.
 */
using UnityEngine;

public class ControllingCameraAspectScript : MonoBehaviour
{
    public float aspectWidth;
    public float aspectHeight;
    
    void Start()
    {
        float targetaspect = aspectWidth / aspectHeight;
        float windowaspect = (float)Screen.width / (float)Screen.height;
        float scaleheight = windowaspect / targetaspect;
        Camera camera = this.GetComponent<Camera>();
        // A ratio below 1 means the window is narrower than the target. A 16:9 target on a 4:3
        // screen gives 1.333/1.778 = 0.75, so the height becomes 0.75 and y becomes 0.125.
        if (scaleheight < 1.0f)
        {
            Rect rect = camera.rect;
            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;
            camera.rect = rect;
        }
        else // add pillarbox
        {
            float scalewidth = 1.0f / scaleheight;
            Rect rect = camera.rect;
            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;
            camera.rect = rect;
        }
    }
    
}
