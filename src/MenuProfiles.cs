/*
 * Runs the profile picker over five slots. RefreshDisplay labels each slot, with used profiles
 * showing name and level and empty ones a placeholder and avatar 7. It then selects the stored
 * current profile in the list. Selecting a slot makes it the game's selected profile and shows
 * either Delete or Create. Create and Delete push dialogs with the selected id, and OnOkDelete
 * handles the confirm result. CoBack commits the selection and saves the profile and settings once
 * the close animation has played.
 */
using System.Collections;
using DG.Tweening;
using I2.Loc;
using UnityEngine;

public class MenuProfiles : MenuBase
{
    public GameObject mDlgRoot;
    public GameObject mBtnOk;
    public GameObject mBtnDelete;
    public GameObject mBtnCreate;
    public PlayerList mPlayerList;
    private int mSelectedId;

    public override void Activate()
    {
        base.Activate();
        RefreshDisplay();
    }

    private void Update()
    {
        if (IsActive() && Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
    }

    private void RefreshDisplay()
    {
        // Fill in
        for (int i = 0; i < 5; i++)
        {
            if (mGame.GetProfile(i).mInUse)
            {
                // mMaxLevel is zero-based, so a profile with mMaxLevel 9 reads "Name - Level 10".
                mPlayerList.GetPlayer(i).SetName(mGame.GetProfile(i).mProfName + " - " + LocalizationManager.GetTermTranslation("Level") + " " + (mGame.GetProfile(i).mMaxLevel + 1));

                mPlayerList.GetPlayer(i).SetSprite(mGame.GetAvatar(mGame.GetProfile(i).mAvatarId));
            }
            else
            {
                mPlayerList.GetPlayer(i).SetName("[" + LocalizationManager.GetTermTranslation("New Player") + "]");

                mPlayerList.GetPlayer(i).SetSprite(mGame.GetAvatar(7));
            }
        }

        // Selects the stored current profile in the list, then refreshes the buttons for
        // mSelectedId.
        mPlayerList.SelectItem(mGame.GetSettings().mCurProfileId);
        OnProfileSelected(mSelectedId);
    }

    public void OnCreate()
    {
        AudioManager.Instance.PlayButtonClick();

        // Activate
        MenuEnterName scrPushed = MenuManager.PushMenu("MenuEnterName") as MenuEnterName;
        // The pushed dialog is told which slot to fill; the cast result is used without a null
        // check.
        scrPushed.SetId(mSelectedId);
    }

    public void OnDelete()
    {
        AudioManager.Instance.PlayButtonClick();

        // Cofirm delete        
        MenuConfirmDelete scrPushed = MenuManager.PushMenu("MenuConfirmDelete") as MenuConfirmDelete;
        scrPushed.SetId(mSelectedId);
    }

    public void OnOkDelete(bool flag)
    {
        AudioManager.Instance.PlayButtonClick();

        // A false flag means the deletion was declined; only the click sound plays.
        if (!flag)
        {
            return;
        }

        // Delete profile and refresh
        mGame.GetProfile(mSelectedId).mInUse = false;
        // Marks the slot free and resets its name; this method does not save, and the display is
        // rebuilt at once.
        mGame.GetProfile(mSelectedId).mProfName = "[" + LocalizationManager.GetTermTranslation("New Player") + "]";
        RefreshDisplay();
    }

    public void OnBack()
    {
        AudioManager.Instance.PlayButtonClick();
        StartCoroutine(CoBack());
    }

    IEnumerator CoBack()
    {
        // Deactivate runs first so Escape cannot restart the close during the 0.5-second wait.
        Deactivate();

        // Start anim
        mDlgRoot.GetComponent<DOTweenAnimation>().DOPlayBackwards();

        // Delay
        yield return new WaitForSeconds(0.5f);

        // Set current
        mGame.SetSelectedProfile(mSelectedId);
        mGame.SaveProfile();

        // Save settings
        mGame.SaveSettings();

        // Return
        MenuManager.PopMenu();
    }

    public void OnProfileSelected(int id)
    {
        mSelectedId = id;
        // The game's selected profile changes immediately on selection, not only when the menu
        // closes.
        mGame.SetSelectedProfile(mSelectedId);

        if (mGame.GetProfile(id).mInUse)
        {
            mBtnDelete.SetActive(true);
            mBtnCreate.SetActive(false);
        }
        else
        {
            mBtnDelete.SetActive(false);
            mBtnCreate.SetActive(true);
        }
    }
}
