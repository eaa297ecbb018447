/*
 * Runs the pause menu, where each button plays a click and then acts. Options, Restart and Exit
 * first pop the pause menu off the stack, then open another menu or fade to one. Exit sets the
 * shared Globals.AllowInput flag to false and shows a confirmation dialog. Its answer comes back
 * through OnOkForQuit, which either records the quit and fades to the main menu, or turns input
 * back on. Resume disables input, plays the dialog tween in reverse and pops the menu half a
 * second later.
 */
using System.Collections;
using com.ootii.Messages;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Analytics;

public class MenuPause : MenuBase
{
    public GameObject mDlgRoot;

    public void OnOptions()
    {
        AudioManager.Instance.PlayButtonClick();

        // The pause menu is popped first, so the options menu replaces it instead of opening on
        // top of it.
        MenuManager.PopMenu();

        MenuManager.PushMenu("MenuOptions");
    }

    public void OnRestart()
    {
        AudioManager.Instance.PlayButtonClick();

        MenuManager.PopMenu();

        // The callback runs after the fade, so the game is cleared before GAME_ON and then
        // GAME_START are sent.
        MenuManager.FadeToMenu("MenuHUD", () =>
        {
            mGame.ClearGame();

            MessageDispatcher.SendMessage("GAME_ON", 0.0f);

            MessageDispatcher.SendMessage("GAME_START", 0.0f);
        });
    }

    public void OnExit()
    {
        AudioManager.Instance.PlayButtonClick();

        MenuManager.PopMenu();

        // Bring up quit confirmation
        Globals.AllowInput = false;

        MenuDialog menu = MenuManager.PushMenu("MenuDialog") as MenuDialog;
        menu.SetCallback(OnOkForQuit);
        menu.SetTitle(I2.Loc.LocalizationManager.GetTermTranslation("Quit"));
        // The translated text holds a literal backslash-n, which is turned into a real line break
        // here.
        menu.SetDescription(I2.Loc.LocalizationManager.GetTermTranslation("ConfirmQuit").Replace("\\n", "\n"));
        menu.ShowCancel(true);
    }

    public void OnOkForQuit(bool quit)
    {

        if (quit == true)
        {
            Analytics.CustomEvent("Level Quit", new System.Collections.Generic.Dictionary<string, object>
            {
                { "level id", mGame.GetLevelId() },
            });

            MusicManager.Instance.CrossFadeTo(mGame.GetMenuMusic());

            MenuManager.FadeToMenu("MenuMain", () =>
            {
                mGame.ClearGame();
            });

        }
        else
        {
            // Cancel turns back on the input that OnExit disabled before showing the dialog.
            Globals.AllowInput = true;
        }

    }

    public void OnResume()
    {
        AudioManager.Instance.PlayButtonClick();

        // Input stays off until CoBack has checked the game state, and it comes back on only if a
        // game is running.
        Globals.AllowInput = false;

        StartCoroutine(CoBack());
    }

    private IEnumerator CoBack()
    {
        Deactivate();

        if (mGame.IsGameRunning() == true)
        {
            Globals.AllowInput = true;
        }

        mDlgRoot.GetComponent<DOTweenAnimation>().DOPlayBackwards();

        // This waits half a second for the reversed tween before the menu is removed.
        yield return new WaitForSeconds(0.5f);

        MenuManager.PopMenu();
    }
}
