/*
 * Plays the game's sound effects through a static Instance that is set in Awake. PlayOnce gives
 * each short clip to the first idle source in mAudioTracks. Fireworks use the separate mLoopTrack
 * so they can loop and later be stopped. Update clears mPlayedPop every frame, which allows at
 * most one random pop sound per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {

	static public AudioManager Instance;

	public AudioClip mButtonClick;
	public AudioClip mFireworks;
	public AudioClip mTrumpet;
	public AudioClip mError;
	public AudioClip mBlockBreak;
	public AudioClip mCoinWin;
	public AudioClip mSpinWheel;
	public AudioClip mSpinWheelWin;
	public AudioClip mSpinWheelOpen;
	public AudioClip mFailedLevel;

	public AudioClip[] mSymbolPopped = new AudioClip[3];

	public List<AudioSource> mAudioTracks;

	public AudioSource mLoopTrack;


	public bool mPlayedPop = false;

	void Awake ()
	{
		Instance = this;
	}

	void Update()
	{
		mPlayedPop = false;
	}

	public void PlayBlockBreak()
	{
		PlayOnce (mBlockBreak);
	}

	public void PlayCoinWin()
	{
		PlayOnce (mCoinWin);
	}

	public void PlaySpinWheel()
	{
		PlayOnce (mSpinWheel);
	}

	public void PlaySpinWheelOpen()
	{
		PlayOnce (mSpinWheelOpen);
	}

	public void PlaySpinWheelWin()
	{
		PlayOnce (mSpinWheelWin);
	}

	public void PlayError()
	{
		PlayOnce (mError);
	}

	public void PlayTrumpet()
	{
		PlayOnce (mTrumpet);
	}

	public void PlayButtonClick()
	{
		PlayOnce (mButtonClick);
	}

	public void PlaySymbolPopped(AudioClip clip = null)
	{
		if (clip != null) {
			PlayOnce (clip);
			mPlayedPop = true;
		}

		// A clip passed in always plays, but it also marks the frame, so no random pop follows it
		// in the same frame.
		if (mPlayedPop) {
			return;
		}

		mPlayedPop = true;

		// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
		// Length-1.
		PlayOnce (mSymbolPopped [Random.Range (0, mSymbolPopped.Length)]);
	}

	public void LoopFireworks()
	{
		mLoopTrack.clip = mFireworks;
		mLoopTrack.loop = true;
		mLoopTrack.Play ();
	}

	public void StopFireworks()
	{
		mLoopTrack.Stop ();
	}

	public void PlayOnce(AudioClip clip)
	{
		AudioSource track = FindFreeTrack ();

		// When every track is busy, the clip is dropped rather than queued.
		if (track == null) {
			return;
		}

		track.PlayOneShot (clip);
	}

	AudioSource FindFreeTrack()
	{
		foreach (AudioSource track in mAudioTracks) {
			if (track.isPlaying == false) {
				return track;
			}
		}

		return null;
	}
}
