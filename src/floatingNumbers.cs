using UnityEngine;
using TMPro;

/// <summary>
/// A number that rises from where it was spawned; the prefab's destroyOverTime removes it.
/// </summary>
public class floatingNumbers : MonoBehaviour
{
    public string optionalText;
    public int damageNumber;
    public TextMeshProUGUI displayNumber;
    public float riseSpeed = 1f;

    void Update()
    {
        displayNumber.text = optionalText + damageNumber;
        transform.position += new Vector3(0, riseSpeed * Time.deltaTime, 0);
    }
}
