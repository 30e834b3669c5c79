/*
 * At start, writes a fixed label plus Application.version into this object's text, and TextMeshPro
 * turns <br> into a line break.
 */
using UnityEngine;
using TMPro;

public class appversion : MonoBehaviour
{
   
    void Start()
    {
        GetComponent<TextMeshProUGUI>().text = "Northgale Studio <br> Version " + Application.version;
    }

 
}
