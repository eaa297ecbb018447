/*
 * Holds the profile rows; SelectItem turns on the row's Toggle and GetPlayer returns a row by
 * index.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PlayerList : MonoBehaviour
{
    public List<PlayerItem> mPlayers;

    public void SelectItem(int id)
    {
        // The index is not range-checked here, unlike in GetPlayer.
        mPlayers[id].GetComponent<Toggle>().isOn = true;
    }

    public PlayerItem GetPlayer(int id)
    {
        // Only indices 0 to 4 are accepted, matching the five slots MenuProfiles iterates;
        // anything else returns null.
        if(id < 0 || id > 4)
        {
            return null;
        }

        return mPlayers[id];
    }
}
