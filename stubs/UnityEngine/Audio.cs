// Stand-in for UnityEngine's AudioSource/AudioClip, ParticleSystem and Animation/Animator (Unity is not on this machine):
// data holders; nothing is heard or drawn. Play records what was played; playing lasts the clip's (or system's) length
// on simulated time unless it loops.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop, playOnAwake = true;
        public readonly List<string> played = new List<string>();
        float? started;
        public bool isPlaying => started != null && (loop || Time.time < started + (clip == null ? 0 : clip.length));
        public void Play() { started = Time.time; played.Add(clip?.name); }
        public void Stop() => started = null;
    }

    public class ParticleSystem : Component
    {
        public bool loop;
        public float duration = 1f;
        public Color startColor = Color.white;
        float? started;
        public bool isPlaying => started != null && (loop || Time.time < started + duration);
        public void Play() { started = Time.time; }
        public void Stop() => started = null;
    }

    public class ParticleSystemRenderer : Component
    {
        public string sortingLayerName = "Default";
    }

    public class Animation : Behaviour
    {
        public readonly List<string> played = new List<string>();
        public float length;  // how long a Play lasts (there are no clips here); 0 = over at once
        float? started;
        public bool isPlaying => started != null && Time.time < started + length;
        public void Play() { started = Time.time; played.Add(name); }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }
}
