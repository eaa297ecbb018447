/*
 * Name-entry screen for the profile slot chosen by SetId. Activate clears the field and the error.
 * OnOk rejects blank or whitespace-only names. Otherwise it resets the slot's profile, stores the
 * name, marks the slot in use, records the chosen avatar and saves.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MenuEnterName : MenuBase
{
    public TextMeshProUGUI mTxtName;
    public GameObject mErrBlank;
    public ToggleGroup mToggleGroup;
    public int mId;

    public override void Activate()
    {
        base.Activate();
        mTxtName.text = string.Empty;
        mErrBlank.SetActive(false);
    }

    public void SetId(int id)
    {
        mId = id;
    }

	// Update is called once per frame
	void Update ()
    {
		if (IsActive())
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnCancel();
			}
		}
	}

    public void OnOk()
    {
        // The name is trimmed only for this check; the stored name keeps any surrounding spaces.
        if (mTxtName.text.Trim().Length <= 0)
        {
            mErrBlank.SetActive(true);
        }
        else
        {
            AudioManager.Instance.PlayButtonClick();
            mGame.GetProfile(mId).ResetProfile();
            mGame.GetProfile(mId).mProfName = mTxtName.text;
            mGame.GetProfile(mId).mInUse = true;
            int avatarId = 0;
            // If several toggles are active, the last one wins; if none is active, the avatar
            // stays 0.
            foreach (var toggle in mToggleGroup.ActiveToggles())
            {
                avatarId = toggle.GetComponent<AvatarData>().mId;
            }
            mGame.GetProfile(mId).mAvatarId = avatarId;
            mGame.SaveProfile();
            MenuManager.PopMenu();
        }
    }

    public void OnCancel()
    {
		AudioManager.Instance.PlayButtonClick();
        MenuManager.PopMenu();
    }
}
