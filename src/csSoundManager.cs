/*
 * Plays sound effects through a pool of AudioSource channels that Awake adds to this object, one
 * per channelCount. PlaySound takes the first idle channel, so a request made while every channel
 * is busy is dropped. StopSound and ResumeSound only toggle mute and leave clips running, while
 * AllStopSound halts playback. The two volume methods step the shared SFX volume in csData, mirror
 * it on the bar sprite and play clip 5 as feedback.
 */
using UnityEngine;
using System.Collections.Generic;

public class csSoundManager : MonoBehaviour
{
    public int channelCount;

    IList<AudioSource> _channels;

    public AudioClip[] clips;

    public void Awake()
    {
        _channels = new List<AudioSource>();

        // FindChannel indexes up to channelCount, so the list built here must keep exactly
        // channelCount entries.
        for (int i = 0; i < channelCount; ++i)
        {
            _channels.Add(gameObject.AddComponent<AudioSource>());
        }
    }
    void Start()
    {
        foreach (AudioSource channel in _channels)
        {
            channel.playOnAwake = false;
        }
    }
    public void VolumeUp()
    {
        // Each press moves the volume by 0.2, so 0.4 becomes 0.6, and the bar's fillAmount shows
        // that same value.
        csData.Inst.SfxVol += 0.2f;
        csGameController.Inst.sfxVolBarSpr.fillAmount = csData.Inst.SfxVol;
        csGameController.Inst.PlaySound(5);
    }
    public void VolumeDown()
    {
        csData.Inst.SfxVol -= 0.2f;
        csGameController.Inst.sfxVolBarSpr.fillAmount = csData.Inst.SfxVol;
        csGameController.Inst.PlaySound(5);
    }

    public void PlaySound(int id, bool loop, float vol)
    {
        // While SFX are muted, no channel is taken and nothing plays.
        if (csData.Inst.isSFXMute)
            return;

        int chan = FindChannel();
        if (chan == -1) return;
        _channels[chan].clip = clips[id];
        _channels[chan].loop = loop;
        _channels[chan].volume = vol;
        _channels[chan].Play();
    }

    public void AllStopSound()
    {
        foreach (AudioSource channel in _channels)
            channel.Stop();
    }

    public int FindChannel()
    {
        for (int i = 0; i < channelCount; ++i)
        {
            if (_channels[i] != null && !_channels[i].isPlaying) return i;
        }
        return -1;
    }

    public void StopSound()
    {
        foreach (AudioSource channel in _channels)
        {
            channel.mute = true;
        }
    }

    public void ResumeSound()
    {
        foreach (AudioSource channel in _channels)
        {
            // Every source is unmuted, also one whose clip ended while muted, since PlaySound
            // reuses idle channels as they are.
            channel.mute = false;
        }
    }
}
