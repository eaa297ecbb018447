using UnityEngine;

public class AutoDestroy : MonoBehaviour {

    public float mTimeToDestroy;

	// Use this for initialization
	void Start () {
        // Start runs when the object is first enabled, so the countdown begins then.
        Destroy(gameObject, mTimeToDestroy);
	}
}
