/*
 * Runs the title screen. Its top layer is shown before base activation and hidden before base
 * deactivation. Escape quits the application. Start plays a sound and opens the profile picker if
 * the current profile slot is unused, otherwise it fades to the main menu.
 */
using DG.Tweening;
using UnityEngine;

public class MenuTitle : MenuBase
{
	public GameObject mTopLayer;
	public AudioClip mSndStart;

	public override void Activate()
	{
		mTopLayer.SetActive(true);
		base.Activate();
	}

	private void Update()
	{
		if (IsActive() && Input.GetKeyDown(KeyCode.Escape))
		{
			OnExit();
		}
	}

	public void OnExit()
	{
		AudioManager.Instance.PlayButtonClick();
		Application.Quit();
	}

	public override void Deactivate()
	{
		mTopLayer.SetActive(false);
		base.Deactivate();
	}

	public void OnStart()
	{
		AudioManager.Instance.PlayOnce(mSndStart);

		if (!mGame.GetProfile().mInUse)
		{
			MenuManager.PushMenu("MenuProfiles");
		}
		else
		{
			MenuManager.FadeToMenu("MenuMain", null);
		}
	}
}
