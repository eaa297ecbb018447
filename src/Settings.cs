/*
 * Stores audio volumes and the fullscreen, cursor, hint, language and current profile choices, and
 * saves them to a single settings file with BinaryFormatter. When no file exists, Load picks a
 * language from the system language. Otherwise it reads the file through SaveDataBinder. In both
 * cases it then applies fullscreen to the screen.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class Settings
{
    public enum LANG { ENGLISH, FRENCH, ITALIAN, GERMAN, SPANISH, PORTUGESE, DUTCH };

	public float mMusic;
	public float mSounds;
	public bool mFullscreen;
    public bool mCustomCursor;
    public int mCurProfileId;
    public int mLanguageId;
    public bool mHints;

    public Settings()
    {
        mFullscreen = true;
        mCustomCursor = true;
        mMusic = 0.8f;
        mSounds = 0.8f;
        mLanguageId = 0;
        mHints = true;
    }

	public void Save()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Open(Application.persistentDataPath + "/settings.dat", FileMode.Create );
		bf.Serialize(file, this);
		file.Close();
	}

	public void Load()
	{
        if( !File.Exists( Application.persistentDataPath + "/settings.dat" ) )
        {
            // Each id is the member's position in LANG, so Portuguese maps to 5 and Spanish to 4
            // to match PORTUGESE and SPANISH there.
            switch( Application.systemLanguage )
            {
                case SystemLanguage.French:     { mLanguageId = 1; break; }
                case SystemLanguage.Italian:    { mLanguageId = 2; break; }
                case SystemLanguage.German:     { mLanguageId = 3; break; }
                case SystemLanguage.Portuguese: { mLanguageId = 5; break; }
                case SystemLanguage.Spanish:    { mLanguageId = 4; break; }
                case SystemLanguage.Dutch:      { mLanguageId = 6; break; }
                default:                        { mLanguageId = 0; break; }
            }
        }

		BinaryFormatter bf = new BinaryFormatter();
		bf.Binder = new SaveDataBinder( typeof(Settings) );
		if( File.Exists( Application.persistentDataPath + "/settings.dat" ) )
		{
			FileStream file = File.Open(Application.persistentDataPath + "/settings.dat", FileMode.Open);
			// A damaged file leaves the defaults in place.
			Settings data = this;
			// Because data starts as this, a failed read copies the instance onto itself and
			// changes nothing.
			try
			{
				data = bf.Deserialize(file) as Settings;
			}
			catch (System.Runtime.Serialization.SerializationException)
			{
			}
			file.Close();

            mFullscreen = data.mFullscreen;
            mCustomCursor = data.mCustomCursor;
		    mMusic = data.mMusic;
		    mSounds = data.mSounds;
		    mCurProfileId = data.mCurProfileId;
		    mLanguageId = data.mLanguageId;
		    mHints = data.mHints;
		}

		// Runs on every Load, so the saved or default fullscreen flag always takes effect.
		Screen.fullScreen = mFullscreen;
	}
}
