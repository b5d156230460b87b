/*
 * Reads the mute flag and both loudness values from PlayerPrefs on the first access to any public
 * getter, then serves them from a cache. The P setters write both the pref and the cache. Without
 * saved prefs, the defaults are unmuted and loudness 1. Volume is loudness squared.
 */
using UnityEngine;

static class SoundSettings {
    static bool _loaded;
    static bool _muted;
    static float _soundsLoudness;
    static float _musicLoudness;

    /// <summary>
    /// Saved as the int 1 or 0 under the Muted key.
    /// </summary>
    public static bool MutedP {
        private get { return PlayerPrefs.GetInt("Muted", 0) == 1; }
        set { 
            int intMuted = value ? 1 : 0; 
            _muted = value;
            PlayerPrefs.SetInt("Muted", intMuted); 
        }
    }
    public static float SoundsLoudnessP {
        private get { return PlayerPrefs.GetFloat("SoundsVolume", 1f); }
        set { PlayerPrefs.SetFloat ("SoundsVolume", value); _soundsLoudness = value; }
    }
    public static float MusicLoudnessP {
        private get { return PlayerPrefs.GetFloat("MusicVolume", 1f); }
        set { PlayerPrefs.SetFloat ("MusicVolume", value); _musicLoudness = value; }
    }

    /// <summary>
    /// Runs only once; later changes go through the P setters, which update the cache as well.
    /// </summary>
    private static void Load() {
        _soundsLoudness = SoundsLoudnessP;
        _musicLoudness = MusicLoudnessP;
        _muted = MutedP;
        _loaded = true;
    }
	
	public static bool Muted {
        get {
            if (!_loaded) Load();
            return _muted;
        }
    }
	
	public static float SoundsLoudness {
        get {
            if (!_loaded) Load();
            return _soundsLoudness;
        }
    }

    /// <summary> The argument should be between 0 and 1 and would normally be SoundSettings.SoundsLoudness or SoundSettings.MusicLoudness </summary>
    public static float ConvertToVolume(float loudness)
    {
        // For example, 0.5 becomes 0.25, so low settings are much quieter than linear.
        return loudness * loudness;
    }

    public static float SoundsVolume
    {
        get
        {
            return ConvertToVolume(SoundsLoudness);
        }
    }
    
    public static float MusicVolume
    {
        get
        {
            return ConvertToVolume(MusicLoudness);
        }
    }

    public static float MusicLoudness {
        get {
            if (!_loaded) Load();
            return _musicLoudness;
        }
    }
}
