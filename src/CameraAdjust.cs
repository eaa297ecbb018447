/*
 * Each frame, sets the orthographic size to half the screen height, so one world unit spans one
 * pixel.
 */
using UnityEngine;

public class CameraAdjust : MonoBehaviour
{
    public Camera c;
    void Start() {
        c = GetComponent<Camera>();
    }

    void Update() {
        c.orthographicSize = Screen.height / 2f; 
    }
}
