using UnityEngine;

/// <summary>
/// Music and UI sounds. Lives on the GameRoot object; the saved volumes apply to every sound.
/// </summary>
public class AudioMgr : Singleton<AudioMgr>
{
    public AudioClip menu;
    public AudioClip selectLevel;
    public AudioSource musicSource;
    public AudioSource voiceSource;

    /// <summary>
    /// Switches the music to clip.
    /// </summary>
    public void Play(AudioClip clip)
    {
        musicSource.clip = clip;
        musicSource.volume = Data.MusicValue;
        musicSource.Play();
    }

    /// <summary>
    /// Plays the UI sound Audio/UI/name once at that pitch.
    /// </summary>
    public void InitUIAudio(string name, float pitch = 1f)
    {
        voiceSource.pitch = pitch;
        voiceSource.volume = Data.SoundValue;
        voiceSource.PlayOneShot(Resources.Load("Audio/UI/" + name) as AudioClip);
    }
}
