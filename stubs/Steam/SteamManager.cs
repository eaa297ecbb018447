// Stand-in for the Steamworks SteamManager component (global namespace): no Steam client here, so it does nothing.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
}
