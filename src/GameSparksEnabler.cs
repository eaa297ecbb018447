using UnityEngine;
using GameSparks.Api;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.RT;

public class GameSparksEnabler : MonoBehaviour
{
    /// <summary>
    /// Unity creates MonoBehaviours itself, so put any setup in Awake rather than here.
    /// </summary>
    public GameSparksEnabler()
    {
    }

    private void Awake()
    {
           
    }
}
