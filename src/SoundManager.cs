using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Sound and music switches, saved in ObscuredPrefs. There is no audio device: it keeps the name
/// of the playing music and of the last sound played.
/// </summary>
public static class SoundManager
{
    public static string music;
    public static string sound;

    public static bool IsSound
    {
        get { return ObscuredPrefs.GetBool("Sound", true); }
    }

    public static bool IsMusic
    {
        get { return ObscuredPrefs.GetBool("Music", true); }
    }

    public static bool SwitchSound()
    {
        ObscuredPrefs.SetBool("Sound", !IsSound);
        if (!IsSound)
        {
            sound = null;
        }
        return IsSound;
    }

    public static bool SwitchMusic()
    {
        ObscuredPrefs.SetBool("Music", !IsMusic);
        if (!IsMusic)
        {
            music = null;
        }
        return IsMusic;
    }

    public static void PlaySound(string name)
    {
        if (IsSound)
        {
            sound = name;
        }
    }

    public static void StopSound(string name)
    {
        if (sound == name)
        {
            sound = null;
        }
    }

    public static void PlayMusic(string name)
    {
        if (IsMusic)
        {
            music = name;
        }
    }
}
