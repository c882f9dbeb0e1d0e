/*
 * Each music call replaces the clip and loop setting on MusicSource. Effects play as one-shots on
 * EffectSource, so several can overlap on that one source.
 */
using UnityEngine;

/// <summary>
/// PlayerPrefs "Music" and "Sound" set to 1 (the ButtonMusic keys) silence music and effects.
/// </summary>
public class SoundController : Singleton<SoundController> {
    public AudioSource MusicSource;
    public AudioSource EffectSource;

    public AudioClip HomeSound;
    public AudioClip BgSound;
    public AudioClip BgSound2;
    public AudioClip BrickBreak;
    public AudioClip MonsterDie1;
    public AudioClip MushroomAppear;

    public void PlayBackgroundSound(AudioClip clip, bool loop) {
        // The key is read on every call, so turning music off does not stop a track that is
        // already playing; only StopBackgroundSound does that.
        if (PlayerPrefs.GetInt("Music") == 1)
            return;
        MusicSource.clip = clip;
        MusicSource.loop = loop;
        MusicSource.Play();
    }

    public void StopBackgroundSound() {
        MusicSource.Stop();
    }

    public void PlayerSound(AudioClip clip) {
        if (PlayerPrefs.GetInt("Sound") == 1)
            return;
        EffectSource.PlayOneShot(clip);
    }
}
