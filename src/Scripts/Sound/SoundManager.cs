/*
 * Awake adds one music source and one shared source for one-shot sounds, reads the volumes (stored
 * as 0–100 integers) and the mute flags from PlayerPrefs, and pushes them to the sources through
 * apply. Every setter and every new channel calls apply again, so all sound sources share one
 * volume and one mute state. Changes are written back only by saveSettings.
 */
using UnityEngine;
using System.Collections.Generic;

// Plays the game's music and sounds through AudioSources on its object, on numbered channels where a sound
// must be stopped later; keeps the player's volumes and mute flags in PlayerPrefs.
public class SoundManager : MonoBehaviour
{
    private const string PREFS_SOUND = "soundVolume";
    private const string PREFS_MUSIC = "musicVolume";
    private const string PREFS_MUTE_SOUND = "muteSound";
    private const string PREFS_MUTE_MUSIC = "muteMusic";

    private AudioSource _music;
    private AudioSource _sounds;
    private Dictionary<int, AudioSource> _channels = new Dictionary<int, AudioSource>();

    private float _soundVolume = 1f;
    private float _musicVolume = 1f;
    private bool _muteSound = false;
    private bool _muteMusic = false;

    void Awake()
    {
        _music = gameObject.AddComponent<AudioSource>();
        _sounds = gameObject.AddComponent<AudioSource>();
        // A saved 75 gives 0.75; with no saved key, the default is full volume.
        _soundVolume = PlayerPrefs.GetInt(PREFS_SOUND, 100) / 100f;
        _musicVolume = PlayerPrefs.GetInt(PREFS_MUSIC, 100) / 100f;
        _muteSound = PlayerPrefs.GetInt(PREFS_MUTE_SOUND, 0) == 1;
        _muteMusic = PlayerPrefs.GetInt(PREFS_MUTE_MUSIC, 0) == 1;
        apply();
    }

    public float soundVolume
    {
        get { return _soundVolume; }
        // Clamp01 keeps volumes in 0..1, so 1.5 becomes 1.
        set { _soundVolume = Mathf.Clamp01(value); apply(); }
    }

    public float musicVolume
    {
        get { return _musicVolume; }
        set { _musicVolume = Mathf.Clamp01(value); apply(); }
    }

    public bool muteSound
    {
        get { return _muteSound; }
        set { _muteSound = value; apply(); }
    }

    public bool muteMusic
    {
        get { return _muteMusic; }
        set { _muteMusic = value; apply(); }
    }

    public void saveSettings()
    {
        // Rounded to whole percent: 0.333 is saved as 33 and reads back as 0.33.
        PlayerPrefs.SetInt(PREFS_SOUND, Mathf.RoundToInt(_soundVolume * 100));
        PlayerPrefs.SetInt(PREFS_MUSIC, Mathf.RoundToInt(_musicVolume * 100));
        PlayerPrefs.SetInt(PREFS_MUTE_SOUND, _muteSound ? 1 : 0);
        PlayerPrefs.SetInt(PREFS_MUTE_MUSIC, _muteMusic ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void playSound(AudioClip clip)
    {
        // Muted one-shots are not started at all, whereas channels play with their source muted.
        if (clip != null && !_muteSound)
        {
            _sounds.PlayOneShot(clip);
        }
    }

    public void playSoundOnChannel(int channel, AudioClip clip)
    {
        playSoundOnChannel(channel, clip, false);
    }

    public void playSoundOnChannel(int channel, AudioClip clip, bool loop)
    {
        AudioSource source = getChannel(channel);
        // Replaces whatever the channel was playing, clip and loop flag alike.
        source.clip = clip;
        source.loop = loop;
        source.Play();
    }

    public void stopSoundOnChannel(int channel)
    {
        AudioSource source;
        // An unused channel number is ignored rather than created.
        if (_channels.TryGetValue(channel, out source))
        {
            source.Stop();
        }
    }

    public AudioSource getChannel(int channel)
    {
        AudioSource source;
        if (!_channels.TryGetValue(channel, out source))
        {
            // Made on first use and kept afterwards; apply gives it the current sound volume and
            // mute.
            source = gameObject.AddComponent<AudioSource>();
            _channels.Add(channel, source);
            apply();
        }
        return source;
    }

    public void playMusic(AudioClip clip, bool loop)
    {
        _music.clip = clip;
        _music.loop = loop;
        _music.Play();
    }

    public void stopMusic(AudioClip clip)
    {
        // Stops only if the given clip is the loaded one, so a call for an old track does not cut
        // newer music.
        if (_music.clip == clip)
        {
            _music.Stop();
            _music.clip = null;
        }
    }

    private void apply()
    {
        // Before Awake has added the sources, there is nothing to update.
        if (_music == null)
        {
            return;
        }
        _music.volume = _musicVolume;
        _music.mute = _muteMusic;
        _sounds.volume = _soundVolume;
        _sounds.mute = _muteSound;
        foreach (AudioSource source in _channels.Values)
        {
            source.volume = _soundVolume;
            source.mute = _muteSound;
        }
    }
}
