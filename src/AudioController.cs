/*
 * Plays background music and short sound effects, and keeps the on or off state of each category
 * in PlayerPrefs, where 1 means off. Start adds five effect channels and one background source to
 * this object, collects the audio sources of the pooled missiles, and then applies the saved
 * settings through PlayBGEffect. Each effect goes to the first idle channel and is dropped if all
 * channels are busy. Turning effects off stops the channels and mutes the missile and character
 * sources instead of stopping them.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public static AudioController instance;

    public bool isSoundEnabled;
    public bool isSFXEnabled;

    List<AudioSource> audioSources;

    public AudioSource bgSource;
    /// <summary>
    /// At most five effects can overlap, and a further request while all five play is ignored.
    /// </summary>
    public const int MAX_EFFECT_CHANNELS = 5;

    public AudioClip bgTrack;
    public AudioClip ToggleOn;
    public AudioClip ToggleOff;
    public AudioClip tapSound_1, tapSound_2;
    public AudioClip Island_Destroyed;
    public AudioClip[] Missile_Hit_Island;

    public AudioSource charController;
    public MissilesController missilesController;

    public List<AudioSource> missileAudioSource = new List<AudioSource>();

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        audioSources = new List<AudioSource>();
        for (int i = 0; i < MAX_EFFECT_CHANNELS; i++)
        {
            audioSources.Add(gameObject.AddComponent<AudioSource>());
        }
        // A new source replaces whatever was assigned to bgSource in the inspector.
        bgSource = gameObject.AddComponent<AudioSource>();

        // The pool is read only once, so only missiles already pooled when Start runs can be muted
        // later.
        for (int i = 0; i < missilesController.PooledMissiles.Count; i++)
        {
            missileAudioSource.Add(missilesController.PooledMissiles[i].GetComponent<AudioSource>());
        }

        PlayBGEffect();
    }

    // Play Background Sound
    public void PlayBGEffect()
    {
        if (bgSource.isPlaying)
            bgSource.Stop();

        //Set the background sound..
        bgSource.volume = 0.35f;
        bgSource.clip = bgTrack;
        bgSource.loop = true;

        // GetInt returns 0 when the key was never saved, so on a first run the music plays and
        // effects stay unmuted. isSoundEnabled is cleared here only when the saved value says off.
        // Otherwise it keeps its inspector value.
        if (PlayerPrefs.GetInt (Constants.sound_Off_Key) == 0)
        {
            bgSource.Play();
        }

        else
            isSoundEnabled = false;

        if (PlayerPrefs.GetInt (Constants.sfx_Off_Key) == 0)
        {
            Mute_MissilesAndPlanesSound(false);
        }

        else
        {
            Mute_MissilesAndPlanesSound(true);
            isSFXEnabled = false;
        }
    }

    //Update pitch of background sound..
    public void UpdateBGPitch(float pitch, bool relative = false)
    {
        // Relative mode adds to the current pitch. For example, a pitch of 1.0 with an argument of
        // 0.1 gives 1.1, and an argument of -0.2 then brings it to 0.9.
        if (relative)
            pitch = bgSource.pitch + pitch;

        bgSource.pitch = pitch;
    }

    public void PlayEffect(string effectName, float volume = 0.8f)
    {
        // These two names are commands rather than clips. They are handled before the effects
        // check, so they work even while effects are off.
        if (effectName == "StopAllSound")
        {
            StopAllSound();
            return;
        }
        else if (effectName == "ResumeSound")
        {
            ResumeSound();
            return;
        }

        if (!isSFXEnabled)
            return;

        AudioSource source = GetFreeAudioSource();
        if (source == null)
            return;

        if (effectName == "ToggleOn")
            source.clip = ToggleOn;
        else if (effectName == "ToggleOff")
            source.clip = ToggleOff;

        else if (effectName == "tapSound_2")
            source.clip = tapSound_2;

        else if (effectName == "Island_Destroyed")
            source.clip = Island_Destroyed;

        else if (effectName == "Missile_Hit_Island")
            source.clip = Missile_Hit_Island[Random.Range(0, Missile_Hit_Island.Length)];

        else
            source.clip = tapSound_1;

        source.volume = volume;
        source.loop = false;

        source.Play();
    }

    public void PlayTapSound()
    {
        if (!isSFXEnabled)
            return;

        AudioSource source = GetFreeAudioSource();
        if (source == null)
            return;

        // Volume is not set here, so the tap plays at whatever volume the chosen channel was last
        // given.
        source.clip = tapSound_2;
        source.loop = false;

        source.Play();
    }

    // Play the given sound..
    public void PlayEffect(AudioClip effectClip, float volume = 0.8f)
    {
        if (!isSFXEnabled)
            return;

        AudioSource source = GetFreeAudioSource();
        if (source == null)
            return;

        source.clip = effectClip;
        source.volume = volume;
        source.loop = false;

        source.Play();
    }

    AudioSource GetFreeAudioSource()
    {
        for (int i = 0; i < audioSources.Count; i++)
        {
            AudioSource audioSource = audioSources[i];
            // Channels are scanned in order, so channel 0 is reused first and later channels take
            // only overlapping sounds.
            if (audioSource.isPlaying == false)
                return audioSource;
        }
        return null;
    }

    public void ToggleSound()
    {
        isSoundEnabled = !isSoundEnabled;

        if (isSoundEnabled)
        {
            PlayEffect("ToggleOn");
            ResumeSound();
        }

        else
        {
            PlayEffect("ToggleOff");
            StopAllSound();
        }
    }

    public void ToggleSFX()
    {
        isSFXEnabled = !isSFXEnabled;

        if (isSFXEnabled)
        {
            ResumeSFX();
        }

        else
        {
            StopAllSFX();
        }
    }

    void ResumeSFX()
    {
        PlayEffect("ToggleOn");
        // The saved setting is updated alongside the flag so the next PlayBGEffect, for example on
        // the next run, restores it.
        PlayerPrefs.SetInt(Constants.sfx_Off_Key, 0);
        Mute_MissilesAndPlanesSound(false);
    }

    void StopAllSFX()
    {
        PlayEffect("ToggleOff");

        // This stops only the five effect channels. The missile and character sources are muted
        // instead, so their playback keeps running silently.
        for (int i = 0; i < MAX_EFFECT_CHANNELS; i++)
        {
            if (audioSources[i].isPlaying)
                audioSources[i].Stop();
        }

        Mute_MissilesAndPlanesSound(true);
        PlayerPrefs.SetInt(Constants.sfx_Off_Key, 1);
    }

    void ResumeSound()
    {
        bgSource.Play();
        PlayerPrefs.SetInt(Constants.sound_Off_Key, 0);
    }

    void StopAllSound()
    {
        // The music is paused rather than stopped, and ResumeSound starts it again with Play.
        bgSource.Pause();
        PlayerPrefs.SetInt(Constants.sound_Off_Key, 1);
    }

    public void MuteAllSound()
    {
        if (isSoundEnabled)
            StopAllSound();

        if (isSFXEnabled)
            StopAllSFX();

        // Muting for an ad changes no setting: the saved ones stay as the player left them.
        PlayerPrefs.SetInt(Constants.sound_Off_Key, isSoundEnabled ? 0 : 1);
        PlayerPrefs.SetInt(Constants.sfx_Off_Key, isSFXEnabled ? 0 : 1);
    }

    public void UnMuteAllSound()
    {
        // Only the categories whose flags are still on are restarted, so a category the player
        // switched off stays off after an unmute.
        if (isSoundEnabled)
            ResumeSound();

        if (isSFXEnabled)
            ResumeSFX();
    }

    public void Mute_MissilesAndPlanesSound(bool Condition)
    {
        for (int i = 0; i < missileAudioSource.Count; i++)
        {
            missileAudioSource[i].mute = Condition;
        }

        // charController is muted the same way as the missiles. Nothing here checks for null, so
        // it and every collected missile source must exist.
        charController.mute = Condition;
    }
}
