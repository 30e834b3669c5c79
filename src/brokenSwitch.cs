using UnityEngine;

/// <summary>
/// Holds a target object and switch sprites, and entering its trigger has no effect.
/// </summary>
public class brokenSwitch : MonoBehaviour

{
    public GameObject triggeredObject;
    public Sprite[] switchState;

    private void OnTriggerEnter2D(Collider2D other)
    {
    }
}
