using com.ootii.Messages;
using UnityEngine;

public class MenuRankUp : MenuBase
{
    /// <summary>
    /// This is static so SetRank can be called before the menu instance starts; Start and the
    /// language handler read it, and Activate each time the menu is shown.
    /// </summary>
    public static int mNumStars;
    public TMPro.TextMeshProUGUI mTitle;
    public TMPro.TextMeshProUGUI mDesc;
    public TMPro.TextMeshProUGUI mSpins;

    private int mNumSpins;

    public static void SetRank(int stars)
    {
        mNumStars = stars;
    }

    void Start()
    {
        mTitle.text = mGame.GetRankStrByStars(mNumStars);

        mDesc.text = "You have just ranked up!  Nice job.";

        MessageDispatcher.AddListener("LANGUAGE_CHANGED", OnLanguageChanged);
    }

    private void OnLanguageChanged(IMessage msg)
    {

        mTitle.text = mGame.GetRankStrByStars(mNumStars);

        mDesc.text = "You have just ranked up!  Nice job.";

        if (mNumSpins == 1)
        {
            mSpins.text = "You got " + mNumSpins + " more spin!";
        }
        else
        {
            mSpins.text = "You got " + mNumSpins + " more spins!";
        }

    }

    public override void Activate()
    {
        base.Activate();

        mTitle.text = mGame.GetRankStrByStars(mNumStars);

        // The int overload excludes the max, so this grants 1 to 5 spins. The profile is saved at
        // once.
        mNumSpins = Random.Range(1, 6);

        mGame.CurProfile.IncSpins(mNumSpins);

        mGame.SaveProfile();

        if (mNumSpins == 1)
        {
            mSpins.text = "You got " + mNumSpins + " more spin!";
        }
        else
        {
            mSpins.text = "You got " + mNumSpins + " more spins!";
        }

        MessageDispatcher.SendMessage("PROFILE_UPDATED", 0f);
    }

    public void OnOk()
    {
        AudioManager.Instance.PlayButtonClick();

        // When a story must be shown, FadeComplete handles the transition instead, and the fade to
        // the map is skipped.
        if (mGame.NeedShowStory("MenuMap", FadeComplete) == true)
        {
            return;
        }

        MenuManager.FadeToMenu(string.Empty, () =>
        {
            mGame.ClearGame();

            // Remove level complete or fail menu, and add 
            // in the Map menu.
            MenuManager.PopMenu();
            MenuMap.SetScroll(false);
            MenuManager.PushMenu("MenuMap");

        });
    }

    void FadeComplete()
    {
        mGame.ClearGame();

        MenuManager.Menu hud = MenuManager.FindMenu("MenuHUD");
        // The fade has pushed the story menu; the HUD under it is removed.
        MenuManager.PopMenu(hud);

        MenuMap.SetScroll(false);
    }
}
