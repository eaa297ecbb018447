/*
 * Holds one player's progress: score, gold and spin totals, highest level, owned item ids, and
 * best results for up to 200 levels. The record setters keep only improvements, so callers can
 * report every finished level. Save writes the object with BinaryFormatter to a per-slot file
 * under the persistent data path. Load reads it back through SaveDataBinder, which rejects
 * unlisted types, and copies the fields into this instance.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

[System.Serializable]
public class Profile
{
    public enum MODES
    {
        M_TIMED = 0,
        M_MOVES = 1,
        M_RELAXED = 2,
    };

    public string mProfName;
    public int mMaxLevel;
    public bool mInUse;
    public int mScore;
    public int mGold;
    public MODES mMode;
    public int mNumSpins;
    public int mAvatarId;

    public float[] mPixieDustValue = new float[10];
    public List<int> mOwnedUuids = new List<int>();
    /// <summary>
    /// -1 means no pending unlock; HasNewUnlock counts only values above zero, so id 0 can't be
    /// flagged.
    /// </summary>
    public int mNewUnlock = -1;

    /// <summary>
    /// Levels index these arrays directly, and the setters ignore ids of 200 or more.
    /// </summary>
    public int[] mHighScores = new int[200];
    public int[] mStars = new int[200];
    public float[] mTimes = new float[200];
    public int[] mMoves = new int[200];
    public bool[] mTalkDialog = new bool[20];

    public Profile()
    {
        ResetProfile();
    }

    /// <summary>
    /// A reset leaves mProfName, mInUse and mAvatarId untouched.
    /// </summary>
    public void ResetProfile()
    {
        mMaxLevel = 0;
        mScore = 0;
        mGold = 0;
        mMode = MODES.M_TIMED;
        mNewUnlock = -1;
        mNumSpins = 0;

        for (int i = 0; i < mPixieDustValue.Length; i++) { mPixieDustValue[i] = 0; }
        for (int i = 0; i < mHighScores.Length; i++) { mHighScores[i] = 0; }
        for( int i=0;i<mStars.Length;i++ ){ mStars[i] = 0; }
        for( int i=0;i<mTimes.Length;i++ ){ mTimes[i] = 0; }
        for (int i = 0; i < mMoves.Length; i++) { mMoves[i] = 0; }
        for (int i = 0; i < mTalkDialog.Length; i++) { mTalkDialog[i] = false; }
        // Cleared first so a reset ends with exactly items 1 and 11.
        mOwnedUuids.Clear();

        GiveDefaultItems();
    }

    void GiveDefaultItems()
    {
        mOwnedUuids.Add(1);
        mOwnedUuids.Add(11);
    }

    public void IncScore(int newScore)
    {
        mScore += newScore;
    }

    public void IncGold(int newGold)
    {
        mGold += newGold;
    }

    public void DecGold(int newGold)
    {
        mGold -= newGold;
    }

    public void IncMaxLevel()
    {
        mMaxLevel++;
        // Caps at 99: a call at 99 raises it to 100, which is pulled back to 99.
        if( mMaxLevel >= 100 ){ mMaxLevel = 99; }
    }

    public int GetMaxLevel()
    {
        return( mMaxLevel );
    }

    public int GetHighScore( int levelId )
    {
        return( mHighScores[ levelId ] );
    }

    public int GetStars( int levelId )
    {
        return( mStars[ levelId ] );
    }

    public int CalcStars()
    {
        int numStars = 0;
        for( int i=0;i<mStars.Length;i++ ){ numStars += mStars[i]; }
        return( numStars );
    }

    public float GetTime( int levelId )
    {
        return( mTimes[ levelId ] );
    }

    public int GetMoves( int levelId )
    {
        return( mMoves[ levelId ] );
    }

    /// <summary>
    /// Keeps the fewest moves, with 0 meaning no record: a stored 12 ignores 15 but takes 10, and a
    /// stored 0 takes anything.
    /// </summary>
    public void SetMoves( int levelId, int moves )
    {
        if( levelId >= mMoves.Length ){ return; }
        if( mMoves[ levelId ] < moves && mMoves[levelId] > 0 ){ return; }

        mMoves[ levelId ] = moves;
    }

    /// <summary>
    /// Times follow the same rule: the lower one wins unless none is recorded.
    /// </summary>
    public void SetTime( int levelId, float time )
    {
        if( levelId >= mMoves.Length ){ return; }
        if( mTimes[ levelId ] < time && mTimes[ levelId ] > 0 ){ return; }

        mTimes[ levelId ] = time;
    }

    /// <summary>
    /// Keeps the highest score; SetStar applies the same rule to stars.
    /// </summary>
    public void SetHighScore( int levelId, int score )
    {
        if( levelId >= mHighScores.Length ){ return; }
        if( mHighScores[ levelId ] > score ){ return; }

        mHighScores[ levelId ] = score;
    }

    public void SetStar( int levelId, int numStars )
    {
        if( levelId >= mHighScores.Length ){ return; }
        if( mStars[ levelId ] > numStars ){ return; }

        mStars[ levelId ] = numStars;
    }

    /// <summary>
    /// Items already owned return early, so a uuid is never charged or added twice.
    /// </summary>
    public void Purchase( int uuid, int gold )
    {
        if( HasItem(uuid) ){ return; }

        DecGold(gold);
        mOwnedUuids.Add(uuid);
    }

    public int NumItemsOwned()
    {
        return( mOwnedUuids.Count );
    }

    public bool HasItem( int uuid )
    {
        return( mOwnedUuids.Contains(uuid) );
    }

    public bool HasNewUnlock()
    {
        if( mNewUnlock > 0 ){ return( true ); }

        return( false );
    }

    public void SetNewUnlock( int uuid )
    {
        mNewUnlock = uuid;
    }

    public void ClearNewUnlock()
    {
        mNewUnlock = -1;
    }

    public int GetNewUnlock()
    {
        return( mNewUnlock );
    }

    public void IncSpins( int spins )
    {
        mNumSpins += spins;
    }

    /// <summary>
    /// Floors at 0: 3 spins less 5 leaves 0.
    /// </summary>
    public void DecSpins( int spins )
    {
        mNumSpins -= spins;
        if( mNumSpins < 0 ){ mNumSpins = 0; }
    }

    public void SetSpins( int spins )
    {
        mNumSpins = spins;
    }

    public int GetSpins()
    {
        return( mNumSpins );
    }

    public void Save(int profileId )
    {
        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create replaces any earlier file for this slot.
        FileStream file = File.Open(Application.persistentDataPath + "/playerData" + profileId + ".dat", FileMode.Create);

        bf.Serialize(file, this);
        file.Close();
    }

    public void Load(int profileId )
    {
        // With no file, the instance keeps what it already holds, normally the fresh state from
        // the constructor.
        if( !File.Exists(Application.persistentDataPath + "/playerData" + profileId + ".dat") ){ return; }

        BinaryFormatter bf = new BinaryFormatter();
        // Accepts only these types plus primitives and primitive arrays; anything else makes the
        // binder throw SerializationException, which the catch turns into an early return.
        bf.Binder = new SaveDataBinder( typeof(Profile), typeof(Profile.MODES), typeof(List<int>) );
        FileStream file = File.Open(Application.persistentDataPath + "/playerData" + profileId + ".dat", FileMode.Open);
        Profile data;
        try
        {
            data = bf.Deserialize(file) as Profile;
        }
        catch (SerializationException)
        {
            // A damaged file leaves the slot as a new profile.
            return;
        }
        finally
        {
            file.Close();
        }

        // Copied field by field because Load fills this instance in place instead of returning the
        // read object.
        mProfName = data.mProfName;
        mMaxLevel = data.mMaxLevel;
        mInUse = data.mInUse;
        mScore = data.mScore;
        mGold = data.mGold;
        mMode = data.mMode;
        mNewUnlock = data.mNewUnlock;
        mNumSpins = data.mNumSpins;
        mAvatarId = data.mAvatarId;
        data.mPixieDustValue.CopyTo( mPixieDustValue, 0 );
        // A null array in the file keeps this instance's current values for that array.
        if( data.mHighScores != null ){ data.mHighScores.CopyTo( mHighScores, 0 ); }
        if( data.mStars != null ){ data.mStars.CopyTo( mStars, 0 ); }
        if( data.mTimes != null ){ data.mTimes.CopyTo( mTimes, 0 ); }
        if( data.mMoves != null ){ data.mMoves.CopyTo( mMoves, 0 ); }
        if( data.mTalkDialog != null ){ data.mTalkDialog.CopyTo( mTalkDialog, 0 ); }
        // Replaced, not merged: the default items survive only if the file lists them.
        mOwnedUuids.Clear();
        foreach( int uuid in data.mOwnedUuids )
        {
            mOwnedUuids.Add(uuid);
        }
    }

}

// Restricts deserialized save data to the expected types.
class SaveDataBinder : SerializationBinder
{
    readonly System.Type[] mAllowedTypes;

    public SaveDataBinder( params System.Type[] allowedTypes )
    {
        mAllowedTypes = allowedTypes;
    }

    /// <summary>
    /// Resolves the name from the stream and returns the type only for primitives, primitive arrays
    /// or an exact match in mAllowedTypes. Unresolved or other types throw, and subclasses of an
    /// allowed type don't match.
    /// </summary>
    public override System.Type BindToType( string assemblyName, string typeName )
    {
        System.Type type = System.Type.GetType( typeName + ", " + assemblyName );
        if( type != null )
        {
            if( type.IsPrimitive || ( type.IsArray && type.GetElementType().IsPrimitive ) ){ return type; }
            foreach( System.Type allowed in mAllowedTypes )
            {
                if( allowed == type ){ return type; }
            }
        }

        throw new SerializationException( "Unexpected type in save data: " + typeName );
    }
}
