/*
 * Confirmation for clearing a profile slot. SetId picks the slot, and OnOk marks it unused and
 * resets its name to a bracketed, localized placeholder. OK, Cancel and Escape all pop the menu.
 */
using UnityEngine;
using I2.Loc;

public class MenuConfirmDelete : MenuBase
{
	int mSelectedId;

	public void SetId(int id)
	{
		mSelectedId = id;
	}

	// Update is called once per frame
	void Update()
	{
		if (IsActive())
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnCancel();
			}
		}
	}

	public void OnCancel()
	{
		AudioManager.Instance.PlayButtonClick();
		MenuManager.PopMenu();
	}

	public void OnOk()
	{
		AudioManager.Instance.PlayButtonClick();
		mGame.GetProfile(mSelectedId).mInUse = false;
		mGame.GetProfile(mSelectedId).mProfName = "[" + LocalizationManager.GetTermTranslation("EnterName") + "]";
		MenuManager.PopMenu();
	}
}
