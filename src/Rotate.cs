using UnityEngine;

public class Rotate : MonoBehaviour 
{
	public float	mOffsetAngle;
	public float	mMaxRot;
	public float	mSpeed;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.rotation = Quaternion.Euler( 0, 0, mOffsetAngle + mMaxRot*Mathf.Sin(Time.time*mSpeed) );
	}
}
