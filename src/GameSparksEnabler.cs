/*
 * Unity component whose constructor and Awake have empty bodies and run nothing.
 */
using UnityEngine;
using GameSparks.Api;
using GameSparks.Api.Responses;
using GameSparks.Core;

public class GameSparksEnabler : MonoBehaviour
{
    public GameSparksEnabler()
    {
    }

    private void Awake()
    {
           
    }
}
