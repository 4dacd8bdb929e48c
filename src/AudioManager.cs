/*
 * Plays music and one-shot effects on two AudioSources that Awake adds to the manager's own
 * object. Clips are loaded from Resources by enum name, such as "Sound/Sound_HeadShoot", and the
 * saved volume is read again at each play.
 */
using UnityEngine;

public enum SoundType
{
    Sound_HeadShoot
}

public enum MusicType
{
    Music_InGame
}

/// <summary>
/// Plays the music and the sound effects, with clips from Resources, at the saved volume.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioSource musicSource;
    public AudioSource effectSource;

    void Awake()
    {
        // The last AudioManager to wake becomes the shared instance.
        instance = this;
        musicSource = gameObject.AddComponent<AudioSource>();
        effectSource = gameObject.AddComponent<AudioSource>();
    }

    public float GetSourcesVolume()
    {
        return PlayerPrefs.GetFloat("Volume", 1f);
    }

    public void PlayEffect(SoundType type)
    {
        // Read at each play, so a new "Volume" takes effect on the next sound; the default is 1.
        effectSource.volume = GetSourcesVolume();
        effectSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + type));
    }

    public void PlayBackGroundMusic(MusicType type)
    {
        musicSource.volume = GetSourcesVolume();
        musicSource.clip = Resources.Load<AudioClip>("Music/" + type);
        musicSource.Play();
    }
}
