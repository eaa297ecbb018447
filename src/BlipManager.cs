/*
 * Keeps a fixed pool of ScoreBlip objects, built inactive in Start, and hands them out in turn
 * through CreateBlip. CreateBlip activates, positions and tints the next blip, and the SpawnBlip
 * overloads then start it playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlipManager : MonoBehaviour
{
    static public BlipManager Instance;

    public ScoreBlip mBlipPrefab;

    public int mNumBlips;

    int mIndex;

    List<ScoreBlip> mBlips = new List<ScoreBlip>();

    // Use this for initialization
    void Awake()
    {
        Instance = this;
        mIndex = 0;
    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < mNumBlips; ++i)
        {
            ScoreBlip blip = Instantiate(mBlipPrefab, transform);
            blip.gameObject.SetActive(false);

            mBlips.Add(blip);
        }
    }

    public void SpawnBlip(Vector3 pos, int score, int multiplier)
    {
        ScoreBlip blip = CreateBlip(pos.x, pos.y, Color.white);
        blip.Play(score, multiplier);
    }

    public void SpawnBlip(Vector3 pos, int score, int multiplier, Color c)
    {
        ScoreBlip blip = CreateBlip(pos.x, pos.y, c);
        blip.Play(score, multiplier);
    }

    public ScoreBlip CreateBlip(float x, float y, Color c)
    {
        // Wraps the cursor, so the oldest blip is reused even if it is still showing; with three
        // blips, calls use 0, 1, 2, 0. Needs mNumBlips of at least one.
        if (mIndex >= mBlips.Count)
        {
            mIndex = 0;
        }

        mBlips[mIndex].gameObject.SetActive(true);

        mBlips[mIndex].transform.position = new Vector3(x, y);

        mBlips[mIndex].GetComponent<TMPro.TextMeshPro>().color = c;

        return mBlips[mIndex++];
    }
}
