/*
 * Rescales a TextMeshPro label each frame by a per-language factor, reading the language id from
 * the Game object's settings. The font size captured in Start is a fixed base, so factors never
 * compound across frames.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;

public class LocalizeScale : MonoBehaviour
{
    private TextMeshProUGUI mTxtMeshPro;
    private Game mGame;

    public float mOrigSize;
    public float mEnglish = 1.0f;
    public float mFrench = 1.0f;
    public float mItalian = 1.0f;
    public float mGerman = 1.0f;
    public float mSpanish = 1.0f;
    public float mPortuguese = 1.0f;
    public float mDutch = 1.0f;

    // Use this for initialization
    void Start ()
    {
        mTxtMeshPro = GetComponent<TextMeshProUGUI>();
        mGame = UnityEngine.Object.FindObjectOfType<Game>();

        // Overwrites any inspector value of mOrigSize with the label's size at start.
        mOrigSize = mTxtMeshPro.fontSize;

    }
	
	// Update is called once per frame
	void Update ()
    {
        // For example, a base of 40 with mGerman at 0.75 gives 30. A language id without a case
        // keeps whatever size was last set.
        switch ((Settings.LANG)mGame.GetSettings().mLanguageId)
        {
            case Settings.LANG.ENGLISH: mTxtMeshPro.fontSize = mOrigSize * mEnglish; break;
            case Settings.LANG.FRENCH: mTxtMeshPro.fontSize = mOrigSize * mFrench; break;
            case Settings.LANG.ITALIAN: mTxtMeshPro.fontSize = mOrigSize * mItalian; break;
            case Settings.LANG.GERMAN: mTxtMeshPro.fontSize = mOrigSize * mGerman; break;
            case Settings.LANG.SPANISH: mTxtMeshPro.fontSize = mOrigSize * mSpanish; break;
            case Settings.LANG.PORTUGESE: mTxtMeshPro.fontSize = mOrigSize * mPortuguese; break;
            case Settings.LANG.DUTCH: mTxtMeshPro.fontSize = mOrigSize * mDutch; break;
        }
	}


}
