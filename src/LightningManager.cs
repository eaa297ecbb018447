/*
 * Cycles through mLightningBolts via the static Instance set in Awake. The index advances before
 * each read, so with three bolts successive calls return elements 1, 2, 0, 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightningManager : MonoBehaviour
{
    public static LightningManager Instance;

    public List<GameObject> mLightningBolts;

    int mIndex;

    void Awake()
    {
        Instance = this;
        mIndex = 0;
    }

    public GameObject GetBolt()
    {
        mIndex++;
        if (mIndex >= mLightningBolts.Count)
        {
            mIndex = 0;
        }
        return mLightningBolts[mIndex];
    }
}
