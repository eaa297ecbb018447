/*
 * Shows a floating "+score" label, plus an "x n" label only for multipliers above 1, that rises
 * and fades and then deactivates its object.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class ScoreBlip : MonoBehaviour 
{
	public TextMeshPro mTxtMultiplier;
	TextMeshPro mTxtScore;

	Color mInitColor;
	Color mCurColor;
	void Awake () 
	{
		mTxtScore = GetComponent<TextMeshPro>();
		mInitColor = new Color( 1,1,1,1 );
		mCurColor = new Color( 1,1,1,1 );
	}

	public void Play( int score, int multiplier )
	{
		mTxtScore.text = "+" + score.ToString();

		if( multiplier > 1 )
		{
			mTxtMultiplier.text = "x " + multiplier.ToString();
			mTxtMultiplier.enabled = true;
		}
		else
		{
			mTxtMultiplier.enabled = false;
		}

		StartCoroutine( CoPlay() );
	}

	IEnumerator CoPlay ()
	{
		float timer = 1.5f;

		mCurColor = mInitColor;
		while( timer > 0 )
		{
			timer -= Time.deltaTime;
			// The timer starts at 1.5 but alpha is timer/1.0 clamped, so the text stays opaque for
			// 0.5 s, then fades over 1 s.
			mCurColor.a = Mathf.Clamp( timer / 1.0f, 0, 1 );

			mTxtScore.color = mCurColor;
			transform.Translate( 0, Time.deltaTime*20, 0 );
			yield return null;
		}

		yield return null;


		gameObject.SetActive(false);
	}
}
