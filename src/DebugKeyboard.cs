using UnityEngine;

public class DebugKeyboard : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.G))
        {
            // G adds 100 gold once per press, because GetKeyDown is true only on the press frame.
            Game.Instance.CurProfile.IncGold(100);
        }	
	}
}
