/*
 * Plays sound effects on a fixed set of AudioSources and music on one more source, all added to
 * this object in Awake. PlayAudio takes the first source that is not playing, so at most
 * audioChannelCount effects overlap; any further call is logged and dropped. Sound and music each
 * have a mute switch whose state is written to PlayerPrefs and read back in Start. Muting acts on
 * the sources, so clips that are playing go on silently.
 */
using UnityEngine;
using System.Collections.Generic;

//音效管理
public class SoundManager : Singleton<SoundManager>
{
    /// <summary>
    /// These are the stored values for the two switches; a missing key reads as SOUND_OPEN, so both
    /// switches start unmuted.
    /// </summary>
    public static int SOUND_OPEN = 1;
    public static int SOUND_MUTE = 2;

    public List<AudioSource> audioChannels;
    public AudioSource musicChannel;

    public int audioChannelCount = 10;

    public bool SoundOpen
    {
        get { return soundOpen; }
    }
    public bool MusicOpen
    {
        get { return musicOpen; }
    }
    //--------------------------------------------------------------------
    void Start()
	{
        // A stored value other than 1 or 2 matches neither branch, which leaves that switch at its
        // field default.
        if (PlayerPrefs.GetInt("SoundSelvilin", SOUND_OPEN) == SOUND_OPEN)
        {
            ResumeSound();
        }
        else if(PlayerPrefs.GetInt("SoundSelvilin", SOUND_OPEN) == SOUND_MUTE)
        {
            StopSound();
        }
        if (PlayerPrefs.GetInt("MusicKey", SOUND_OPEN) == SOUND_OPEN)
        {
            ResumeMusic();
        }
        else if(PlayerPrefs.GetInt("MusicKey", SOUND_OPEN) == SOUND_MUTE)
        {
            StopMusic();
        }
	}

    //--------------------------------------------------------------------
    void Awake()
    {
        DontDestroyOnLoad(this);    //辖管传入的物体使其不会在加载新场景时被销毁
        audioChannels = new List<AudioSource>();
        // The sources are created once, so changing audioChannelCount after Awake has no effect on
        // how many exist.
        for (int i = 0; i < audioChannelCount; i++)
        {
            audioChannels.Add(gameObject.AddComponent<AudioSource>());
        }
        // Music gets a source of its own, so FindAudioChannel can never hand it out for an effect.
        musicChannel = gameObject.AddComponent<AudioSource>();
    }

    //--------------------------------------------------------------------
    public void PlayMusic(string path, bool loop, float vol = 1.0f)
    {
        if (musicChannel == null)
        {
            return;
        }
        // Clips are loaded from Resources under the Sound folder; if no AudioClip is found, the as
        // cast gives a null clip.
        musicChannel.clip = Resources.Load("Sound/" + path) as AudioClip;
        musicChannel.loop = loop;
        musicChannel.volume = vol;
        musicChannel.Play();
    }

    public void StopMusic()
    {
        // Muting instead of stopping keeps the music running silently, so unmuting picks it up at
        // its current point.
        musicChannel.mute = true;
        musicOpen = false;
        PlayerPrefs.SetInt("MusicKey", SOUND_MUTE);
    }

    public void ResumeMusic()
    {
        musicChannel.mute = false;
        musicOpen = true;
        PlayerPrefs.SetInt("MusicKey", SOUND_OPEN);
    }

    //--------------------------------------------------------------------
    public void PlayAudio(string path,bool loop, float vol = 1.0f)
    {
        AudioSource ad = FindAudioChannel();
        if (null == ad)
        {
            Debug.LogError("null == audio source");
            return;
        }

        ad.clip = Resources.Load("Sound/" + path) as AudioClip;
        ad.loop = loop;
        ad.volume = vol;
        ad.Play();
    }

    //--------------------------------------------------------------------
    public AudioSource FindAudioChannel()
    {
        foreach (AudioSource audio in audioChannels)
        {
            // A source counts as free only while it is not playing, so a looping clip keeps its
            // source until it is stopped.
            if (audio.isPlaying == false)
                return audio;
        }
        return null;
    }

    //--------------------------------------------------------------------

    /// <summary>
    /// 关闭音效
    /// </summary>
    public void StopSound()
    {
        foreach (AudioSource audio in audioChannels)
        {
            audio.mute = true;
        }
        soundOpen = false;
        PlayerPrefs.SetInt("SoundSelvilin", SOUND_MUTE);
    }

    //--------------------------------------------------------------------
    
    /// <summary>
    /// 打开音效
    /// </summary>
    public void ResumeSound()
    {
        foreach (AudioSource audio in audioChannels)
        {
            audio.mute = false;
        }
        PlayerPrefs.SetInt("SoundSelvilin", SOUND_OPEN);
        soundOpen = true;
    }

    //--------------------------------------------------------------------
    
    /// <summary>
    /// 改变音调
    /// </summary>
    public void ChangePitch()
    {
        foreach (AudioSource audio in audioChannels)
        {
            if (audio.isPlaying)
            {
                // Only sources that are playing now get the lower pitch, while ResumePitch resets
                // every effect source to 1.
                audio.pitch = 0.7f;
            }
        }
    }

    //--------------------------------------------------------------------
    
    /// <summary>
    /// 恢复音调
    /// </summary>
    public void ResumePitch()
    {
        foreach (AudioSource audio in audioChannels)
        {
            audio.pitch = 1f;
        }
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 清空音频片段
    /// </summary>
    public void ClearAllAudioClip()
    {
        foreach (AudioSource audio in audioChannels)
        {
            // Only the effect sources lose their clips; the music source keeps its clip.
            audio.clip = null;
        }
    }

    /// <summary>
    /// Both flags start as true, and Start overwrites them from the stored settings.
    /// </summary>
    private bool soundOpen = true;
    private bool musicOpen = true;
}
