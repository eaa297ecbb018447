using UnityEngine;

public class MouseFollower : MonoBehaviour
{
    public bool useMouse;

    // Update is called once per frame
    void Update()
    {
        if (useMouse)
        {
            transform.position = Globals.mousePosition;
        }
    }
}
