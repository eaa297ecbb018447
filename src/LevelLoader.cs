/*
 * Holds an inspector-assigned list of level assets; Start does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelLoader : MonoBehaviour {

    public List<LevelAsset> mLevels;

    void Start() {
        
    }
}
