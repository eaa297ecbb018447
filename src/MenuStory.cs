/*
 * Shows a story dialog set up ahead of time. Setup stores the dialog id, the header and message
 * terms, and the OK callback in static fields. Activate cross-fades the music, shows the dialog
 * for the id, and fills in the translated header and message with [NAME] replaced by the profile
 * name. A language change repeats those steps, OK runs the stored callback, and a click on the
 * menu calls FinishTeleType on the visible dialog.
 */
using com.ootii.Messages;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuStory : MenuBase, IPointerClickHandler
{
    /// <summary>
    /// These fields are static so Setup can be called without a menu instance.
    /// </summary>
    private static System.Action gOnOk;

    private static int gId;
    private static string gHeader;
    private static string gMsg;

    public StoryDialog mDialog1;
    public StoryDialog mDialog2;
    public StoryDialog mDialog4;

    public AudioClip mMusic;

    private StoryDialog mCurDialog;

    public static void Setup(int dialogId, string header, string msg, System.Action callbackOk)
    {
        gOnOk = callbackOk;

        gId = dialogId;
        gHeader = header;
        gMsg = msg;
    }

    protected override void Awake()
    {
        base.Awake();

        HideDialogs();

        MessageDispatcher.AddListener("LANGUAGE_CHANGED", OnLanguageChanged);
    }

    private void OnLanguageChanged(IMessage msg)
    {
        // gMsg stays null until Setup runs, so language changes before any story are ignored.
        if (gMsg == null)
        {
            return;
        }

        ShowDialog(gId);
        SetHeader(LocalizationManager.GetTermTranslation(gHeader));
        // The [NAME] placeholder in the translated message becomes the current profile's name.
        SetMessage(LocalizationManager.GetTermTranslation(gMsg).Replace("[NAME]", mGame.CurProfile.mProfName));

    }

    private void HideDialogs()
    {
        mDialog1.gameObject.SetActive(false);
        mDialog2.gameObject.SetActive(false);
        mDialog4.gameObject.SetActive(false);
    }

    public override void Activate()
    {
        base.Activate();

        MusicManager.Instance.CrossFadeTo(mMusic);

        ShowDialog(gId);
        SetHeader(LocalizationManager.GetTermTranslation(gHeader));
        SetMessage(LocalizationManager.GetTermTranslation(gMsg).Replace("[NAME]", mGame.CurProfile.mProfName));
    }

    public void ShowDialog(int id)
    {
        HideDialogs();

        // Ids 0, 1 and 2 select mDialog1, mDialog2 and mDialog4. Any other id leaves all three
        // hidden and mCurDialog as it was.
        switch (id)
        {
            case 0:
                mDialog1.gameObject.SetActive(true);
                mCurDialog = mDialog1;
                break;
            case 1:
                mDialog2.gameObject.SetActive(true);
                mCurDialog = mDialog2;
                break;
            case 2:
                mDialog4.gameObject.SetActive(true);
                mCurDialog = mDialog4;
                break;
        }
    }

    public void OnOk()
    {
        // With no callback set, OK does nothing, not even the click sound.
        if (gOnOk != null)
        {
            AudioManager.Instance.PlayButtonClick();
            gOnOk();
        }
    }

    public void SetHeader(string msg)
    {
        mCurDialog.SetHeader(msg);
    }

    public void SetMessage(string msg)
    {
        mCurDialog.SetMessage(msg);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        mCurDialog.FinishTeleType();
    }
}
