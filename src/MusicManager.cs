using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour
{
    // Singelton!!!
    public static MusicManager Instance;

    // Source to switch between
    public AudioSource mPrimarySource;
    public AudioSource mSecondarySource;

    // Current source
    AudioSource mCurrentSource;

    // Crossfade duration
    public float mCrossFadeDuration = 1;

    void Awake()
    {
        Instance = this;

        // Setttng default
        mCurrentSource = mPrimarySource;
    }

    public void CrossFadeTo(AudioClip clip)
    {
        AudioSource newSource = null;

        // Get which one to switch to
        if (mCurrentSource == mPrimarySource)
        {
            newSource = mSecondarySource;
        }
        else
        {
            newSource = mPrimarySource;
        }

        // While a crossfade runs, the other source holds the clip that will be heard.
        if (mCurrentSource.clip == clip && !newSource.isPlaying)
        {
            return;
        }

        // Set it up
        newSource.clip = clip;
        newSource.volume = 0;

        // Play it
        newSource.Play();

        // Start crossfading
        StartCoroutine(CrossFade());
    }

    IEnumerator CrossFade()
    {
        // Current time
        float time = 0.0f;

        if (mCurrentSource == mPrimarySource)
        {
            while (time <= mCrossFadeDuration)
            {
                time += Time.deltaTime;

                // Set volumes
                float progress = (time / mCrossFadeDuration);

                mPrimarySource.volume = Mathf.Lerp(1, 0, progress);
                mSecondarySource.volume = Mathf.Lerp(0, 1, progress);

                // Wait for next iteration
                yield return null;
            }

            mCurrentSource = mSecondarySource;
            mPrimarySource.Stop();
        }
        else
        {
            while (time <= mCrossFadeDuration)
            {
                time += Time.deltaTime;

                // Set volumes
                float progress = (time / mCrossFadeDuration);

                mPrimarySource.volume = Mathf.Lerp(0, 1, progress);
                mSecondarySource.volume = Mathf.Lerp(1, 0, progress);

                // Wait for next iteration
                yield return null;
            }

            mCurrentSource = mPrimarySource;
            mSecondarySource.Stop();
        }
    }
}
