/*
 * Reveals the text of a TextMeshProUGUI one character at a time by raising maxVisibleCharacters
 * from a coroutine, waiting mTimePerChar seconds between steps. SetText starts a fresh reveal, and
 * Finish sets a flag that the coroutine reads on its next step to show everything at once.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class TeleType2 : MonoBehaviour
{
    public float mTimePerChar;
    public bool mFinishTeletype;

    TextMeshProUGUI mTxtObj;

    Coroutine mCoroutine;
    // -------------------------------------------------------------------------------------------------------------
    void Awake()
    {
        mTxtObj = GetComponent<TextMeshProUGUI>();
        mTxtObj.text = string.Empty;
    }
    // -------------------------------------------------------------------------------------------------------------
    private void OnDestroy()
    {
        if (mCoroutine != null) StopCoroutine(mCoroutine);
    }
    // -------------------------------------------------------------------------------------------------------------
    public void SetText(string msg)
    {
        mTxtObj.text = msg;
        mTxtObj.maxVisibleCharacters = 1;
        // Stops any earlier reveal so two coroutines don't both set maxVisibleCharacters.
        if (mCoroutine != null) StopCoroutine(mCoroutine);
        mCoroutine = StartCoroutine(CoShowChars());
    }
    // -------------------------------------------------------------------------------------------------------------
    public void Finish()
    {
        mFinishTeletype = true;
    }
    // -------------------------------------------------------------------------------------------------------------
    IEnumerator CoShowChars()
    {
        // Forces a rebuild so textInfo reflects the new text before the character count is read.
        mTxtObj.ForceMeshUpdate();
        var totalVisibleCharacters = mTxtObj.textInfo.characterCount; // Get # of Visible Character in text object
        var counter = 0;
        var visibleCount = 0;

        // The flag is reset at the start of each reveal, so a Finish call made before SetText is
        // dropped.
        mFinishTeletype = false;

        while (true)
        {
            if (mFinishTeletype)
            {
                counter = totalVisibleCharacters;
            }

            // counter never goes past the total, so the modulo leaves it unchanged; with 5
            // characters it steps 0, 1, 2, 3, 4, 5.
            visibleCount = counter % (totalVisibleCharacters + 1);            
            mTxtObj.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?

            // Once the last character has been revealed, stop
            if (visibleCount >= totalVisibleCharacters)
            {
                break;
            }

            counter += 1;

            yield return new WaitForSeconds(mTimePerChar);
        }

        yield break;
    }
}
