/*
 * Final win screen: OK fades out, clears the game and returns to the map with scrolling off.
 */
using UnityEngine;

public class MenuGameWinner : MenuBase
{
	protected override void Awake()
	{
		base.Awake();
	}

	public void OnOk()
	{
        MenuManager.FadeToMenu(string.Empty, () =>
        {
            mGame.ClearGame();
            MenuManager.PopMenu();
            MenuMap.SetScroll(false);
            MenuManager.PushMenu("MenuMap");
        });
	}
}
