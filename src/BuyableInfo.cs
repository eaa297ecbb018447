/*
 * Loads shop item records from a JSON text resource into an array of BuyableInfo, and shares one
 * loaded list through a static cache. CreateFromResource loads on first use and keeps the result
 * only when LoadFromResource succeeds, so a failed load is tried again on the next call. Later
 * calls with a different name only log a warning and return the cached list. Items are looked up
 * either by array position or by uuid.
 */
using System;
using UnityEngine;
using LitJson;
using System.Threading;
using System.Globalization;

[Serializable]
public class BuyableInfo
{
    public enum PAGE_TYPE { POWERUP, UPGRADE, DESERT };

    public int mUuid;
    public int mParentUuid;
    public string mNameKey;
    public int mMinLevel;
    public string mIconSheet;
    public string mIconSprite;
    public string mDescriptionKey;
    public string mModelRef;
    public int mPrice;
    public int mType;

    /// <summary>
    /// LoadFromResource does not set this field.
    /// </summary>
    public Sprite mIconSpriteRef;
}



[Serializable]
public class BuyableInfoList
{
    private static BuyableInfoList _instance = null;
    private static string mResourceName;

    public BuyableInfo[] mItems;

    public static BuyableInfoList CreateFromResource(string resourceName)
    {
        if (_instance == null)
        {
            _instance = new BuyableInfoList();
            if (_instance.LoadFromResource(resourceName))
            {
                mResourceName = resourceName;
            }
            else
            {
                _instance = null;
            }
        }

        if (mResourceName != resourceName)
        {
            Debug.Log("Warning: Trying to load database of resource name: " + resourceName + ", but already loaded: " + mResourceName);
        }

        return _instance;
    }

    public bool LoadFromResource(string resourceName)
    {
        Debug.Log("loading from resource");
        TextAsset jsonData = Resources.Load(resourceName) as TextAsset;

        //Determine the culture based on the current culture and set it.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        //do the conversion
        Debug.Log("LitJson.JsonMapper.ToObject() " + resourceName + ".  Separator[" + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "]\n");
        // The invariant culture set above makes numbers parse with a dot as the decimal separator
        // whatever the device locale, and it stays set on this thread afterwards.
        JsonData j = LitJson.JsonMapper.ToObject(jsonData.text);
        if (j == null)
        {
            return false;
        }

        // An empty array counts as a failed load and leaves mItems as it was.
        if (j.Count <= 0)
        {
            return false;
        }

        mItems = new BuyableInfo[j.Count];

        // Each array element is an object whose lowercase keys map one to one onto the fields
        // below.
        for (int i = 0; i < j.Count; ++i)
        {
            mItems[i] = new BuyableInfo();
            j[i].Read("uuid", ref mItems[i].mUuid);
            j[i].Read("parentuuid", ref mItems[i].mParentUuid);
            j[i].Read("namekey", ref mItems[i].mNameKey);
            j[i].Read("minlevel", ref mItems[i].mMinLevel);
            j[i].Read("iconsheet", ref mItems[i].mIconSheet);
            j[i].Read("iconsprite", ref mItems[i].mIconSprite);
            j[i].Read("descriptionkey", ref mItems[i].mDescriptionKey);
            j[i].Read("modelref", ref mItems[i].mModelRef);
            j[i].Read("price", ref mItems[i].mPrice);
            j[i].Read("type", ref mItems[i].mType);
        }

        return true;
    }

    public int GetNumItems()
    {
        if (mItems == null)
        {
            return 0;
        }

        return mItems.Length;
    }

    /// <summary>
    /// Takes an array index, not a uuid; the valid range is 0 to GetNumItems()-1.
    /// </summary>
    public BuyableInfo GetItem(int id)
    {
        return mItems[id];
    }

    /// <summary>
    /// Scans in order and returns the first item with this uuid, or null if there is none.
    /// </summary>
    public BuyableInfo FindItemByUuid(int uuid)
    {
        for (int i = 0; i < mItems.Length; ++i)
        {
            if (mItems[i].mUuid == uuid)
            {
                return mItems[i];
            }
        }

        return null;
    }
}
