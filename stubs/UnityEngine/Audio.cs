// Stand-in for the Unity engine's sound: AudioClip, AudioSource, AudioMixer (UnityEngine.Audio).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1.0f;
    }

    /// <summary>Plays a clip for its length (printing its name); isPlaying meanwhile.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1.0f;
        public bool loop;
        public bool playOnAwake;
        double mEndsAt = -1.0;

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        public bool isPlaying { get { return mEndsAt >= 0.0 && (loop || Time.sTime < mEndsAt); } }

        public void Play()
        {
            if (clip == null) return;
            Begin(clip);
        }

        public void PlayOneShot(AudioClip c)
        {
            if (c != null) Begin(c);
        }

        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }

        void Begin(AudioClip c)
        {
            mEndsAt = Time.sTime + c.length;
            System.Console.WriteLine("Sound: " + c.name);
        }

        public void Stop() { mEndsAt = -1.0; }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Keeps the exposed values; prints each change (what a user hears as a volume change).</summary>
    public class AudioMixer : Object
    {
        Dictionary<string, float> mValues = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            float old;
            if (!mValues.TryGetValue(name, out old) || old != value) System.Console.WriteLine("Mixer: " + name + " " + value.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " dB");
            mValues[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return mValues.TryGetValue(name, out value); }
    }
}
