/*
 * Debug helper that switches the game language while number keys 1 to 7 are held. Start finds the
 * Game object. Each Update checks every key in turn, stores the matching index in the settings,
 * passes a language name to Game.SetLanguage, then sends LANGUAGE_CHANGED through
 * MessageDispatcher with no delay.
 */
using UnityEngine;
using com.ootii.Messages;

public class DebugLanguageChanger : MonoBehaviour
{
    /// <summary>
    /// Set in Start; SetLanguage relies on it being found.
    /// </summary>
    Game game;

	// Use this for initialization
	void Start () 
    {
        game = GameObject.FindObjectOfType<Game>();
	}
	
	// Update is called once per frame
	void Update () {
        // GetKey is true for every frame a key is held, so a held key reapplies the language and
        // resends the message each frame. If several keys are held, they are applied in order and
        // the last one checked wins.
        if(Input.GetKey(KeyCode.Alpha1))
        {
            SetLanguage(0);
            // Sent after the setting is stored, so listeners that read the settings see the new
            // index.
            MessageDispatcher.SendMessage("LANGUAGE_CHANGED", 0f);
        }
        if(Input.GetKey(KeyCode.Alpha2))
        {
            SetLanguage(1);
            MessageDispatcher.SendMessage("LANGUAGE_CHANGED", 0f);
        }
        if(Input.GetKey(KeyCode.Alpha3))
        {
            SetLanguage(2);
            MessageDispatcher.SendMessage("LANGUAGE_CHANGED", 0f);
        }
        if(Input.GetKey(KeyCode.Alpha4))
        {
            SetLanguage(3);
            MessageDispatcher.SendMessage("LANGUAGE_CHANGED", 0f);
        }
        if (Input.GetKey(KeyCode.Alpha5))
        {
            SetLanguage(4);
            MessageDispatcher.SendMessage("LANGUAGE_CHANGED", 0f);
        }
        if (Input.GetKey(KeyCode.Alpha6))
        {
            SetLanguage(5);
            MessageDispatcher.SendMessage("LANGUAGE_CHANGED", 0f);
        }
        if (Input.GetKey(KeyCode.Alpha7))
        {
            SetLanguage(6);
            MessageDispatcher.SendMessage("LANGUAGE_CHANGED", 0f);
        }
	}

    /// <summary>
    /// The index is saved before the switch, so an index that matches no case is still stored but
    /// applies no language name.
    /// </summary>
    void SetLanguage(int langId) {
        game.GetSettings().mLanguageId = langId;

        switch ((Settings.LANG)langId) {
            case Settings.LANG.ENGLISH:
                {
                    game.SetLanguage("English");
                }
                break;
            case Settings.LANG.FRENCH:
                {
                    game.SetLanguage("French");
                }
                break;
            case Settings.LANG.ITALIAN:
                {
                    game.SetLanguage("Italian");
                }
                break;

            case Settings.LANG.GERMAN:
                {
                    game.SetLanguage("German");
                }
                break;

            case Settings.LANG.SPANISH:
                {
                    game.SetLanguage("Spanish");
                }
                break;

            case Settings.LANG.PORTUGESE:
                {
                    game.SetLanguage("Portuguese");
                }
                break;

            case Settings.LANG.DUTCH:
                {
                    game.SetLanguage("Dutch");
                }
                break;
        }
    }
}
