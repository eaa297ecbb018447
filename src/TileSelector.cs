/*
 * Each tile checks every frame whether the shared mouse position lies in its 66×66 square,
 * half-open and centred on its world position, and turns its highlight on or off to match.
 */
using UnityEngine;

[RequireComponent(typeof(Tile))]
public class TileSelector : MonoBehaviour {

    Tile mTile;

    void Awake()
    {
        mTile = GetComponent<Tile>();
    }

    void Update()
    {
        // While input is off, the highlight keeps whatever state it had last.
        if (!Globals.AllowInput)
            return;
        
        if (Globals.mousePosition.x >= transform.position.x - 33)
        {
            if (Globals.mousePosition.x < transform.position.x + 33)
            {
                if (Globals.mousePosition.y >= transform.position.y - 33)
                {
                    if (Globals.mousePosition.y < transform.position.y+33)
                    {
                        mTile.Focus();

                        return;
                    }
                }
            }
        }
        
        mTile.LostFocus();
    }
}
