/*
 * Spawns NumberOfNPC text objects at the world origin in Start, each showing a yellow "@" at font
 * size 96. A SpawnType of 0 gives each object a TextMeshPro component; any other value gives it a
 * legacy TextMesh drawn with TheFont. No state is kept after Start.
 */
using UnityEngine;
using TMPro;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {
        }


        // Start is called before the first frame update
        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Checked on every pass, so one value picks the same component for every object.
                if (SpawnType == 0)
                {
                    //Instantiate New Text Mesh Pro Object

                    // Create new GameObject
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();

                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    // Create new GameObject
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // TheFont must be assigned for non-zero SpawnType, because the renderer takes
                    // the font's own material.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }

            }

        }
    }
}
