/*
 * At Start, spawns NumberOfNPC GameObjects at the origin, each showing a yellow "@" at size 96. It
 * uses a TextMeshPro component when SpawnType is 0 and a legacy TextMesh drawn with TheFont for
 * any other value.
 */
using UnityEngine;

namespace TMPro.Examples
{

    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    var go = new GameObject();
                    // Every object sits at the same point, so they all overlap.
                    go.transform.position = new Vector3(0, 0, 0);

                    var tmp = go.AddComponent<TextMeshPro>();
                    tmp.alignment = TextAlignmentOptions.Center;
                    tmp.fontSize = 96;
                    tmp.text = "@";
                    tmp.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    var go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    var textMesh = go.AddComponent<TextMesh>();
                    // The legacy TextMesh draws with its font's material, so the renderer is given
                    // TheFont's material; TheFont must be assigned for this branch.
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
