/*
 * Pulses the object's x and y scale together along a sine wave; with mOffsetScale 1 and mMaxScale
 * 0.2, the scale swings between 0.8 and 1.2.
 */
using UnityEngine;

public class Flasher : MonoBehaviour {

    public float mMaxScale;
    public float mSpeed;
    public float mOffsetScale = 1.0f;

    public Color mColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    Vector3 mScale = new Vector3();
	
	// Update is called once per frame
	void Update () {

		mScale.x = mOffsetScale + mMaxScale * Mathf.Sin(Time.time * mSpeed);
		mScale.y = mOffsetScale + mMaxScale * Mathf.Sin(Time.time * mSpeed);
		mScale.z = 1.0f;
		
		this.transform.localScale = mScale;
	}
}
