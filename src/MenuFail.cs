/*
 * Level-failed screen. OK or Escape logs the level to analytics, then after the fade clears the
 * game, pops this menu and pushes the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class MenuFail : MenuBase
{
	void Update()
	{
		if (IsActive())
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnOk();
			}
		}
	}

	public void OnOk()
	{
        AudioManager.Instance.PlayButtonClick();
        Analytics.CustomEvent("Level Failed", new Dictionary<string, object>
        {
            { "level id", mGame.GetLevelId() },
        });
        MenuManager.FadeToMenu(string.Empty, () =>
        {
            mGame.ClearGame();
            MenuManager.PopMenu();
            MenuManager.PushMenu("MenuMain");
        });
	}
}
