/*
 * Static game-wide values: mouse position measured from screen centre (offset recomputed on each
 * read, so resizes count), an input flag and 13×10 grid limits.
 */
using UnityEngine;


public class Globals {

	public static Vector3 mousePosition {
		get {
			mouseOffset = new Vector3(Screen.width / 2f, Screen.height / 2);
			return Input.mousePosition - mouseOffset;
		}
	}

	public static Vector3 mouseOffset = new Vector3 (Screen.width / 2f, Screen.height / 2);

	public static bool AllowInput = true;

	public static int MAX_COL = 13;
	public static int MAX_ROW = 10;
}
