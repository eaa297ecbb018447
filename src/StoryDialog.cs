/*
 * Sets a dialog header directly and hands the body text to a TeleType2, which reveals it
 * gradually.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StoryDialog : MonoBehaviour
{    
    public TextMeshProUGUI mTxtHeader;
    public TeleType2 mTeleTyper;

    public void SetHeader(string msg)
    {
        mTxtHeader.text = msg;
    }

    public void SetMessage(string msg)
    {
        mTeleTyper.SetText(msg);
    }
    
    /// <summary>
    /// The typer picks this up on its next step, not at once.
    /// </summary>
    public void FinishTeleType()
    {
        mTeleTyper.Finish();
    }
}
