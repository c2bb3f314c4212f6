// Stand-ins for Unity's Animation, AnimationState, AnimationClip, AudioSource, AudioClip and AudioListener: no pose or sound; a
// playing clip counts as playing until its length has passed on the game clock (blank clips have length 0), or until stopped if it loops.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public void AddEvent(AnimationEvent e) { }
    }
    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public string stringParameter { get; set; }
    }

    public class AnimationState
    {
        internal float m_StartTime;
        internal bool m_Playing;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get { return m_Playing; } set { m_Playing = value; if (value) m_StartTime = Time.time; } }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float time { get { return m_Playing ? (Time.time - m_StartTime) * speed : 0f; } set { m_StartTime = Time.time - (speed != 0f ? value / speed : 0f); } }
        public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }
        internal bool Running
        {
            get
            {
                if (!m_Playing) return false;
                if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever) return true;
                return time < length;
            }
        }
        public void AddMixingTransform(Transform mix) { }
        public void AddMixingTransform(Transform mix, bool recursive) { }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }

        // The scene's clips are not known: a state is made for any name asked for.
        public AnimationState this[string name] { get { return State(name); } }
        /// <summary>
        /// Unity's indexer gives null for a name with no clip. This stub makes a state with a blank
        /// clip of length 0 instead, so playing it stops counting as playing at once unless the
        /// wrap mode loops.
        /// </summary>
        AnimationState State(string name)
        {
            name = name ?? clip?.name ?? "";
            AnimationState s = m_States.FirstOrDefault(x => x.name == name);
            if (s == null) { s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name }, wrapMode = wrapMode }; m_States.Add(s); }
            return s;
        }
        public bool isPlaying { get { return m_States.Any(s => s.Running); } }
        public bool IsPlaying(string name) { AnimationState s = m_States.FirstOrDefault(x => x.name == name); return s != null && s.Running; }
        public int GetClipCount() { return m_States.Count; }
        public AnimationClip GetClip(string name) { return m_States.FirstOrDefault(x => x.name == name)?.clip; }
        public void AddClip(AnimationClip c, string name) { AnimationState s = State(name); s.clip = c; }
        public void AddClip(AnimationClip c, string name, int first, int last) { AddClip(c, name); }
        public void AddClip(AnimationClip c, string name, int first, int last, bool addLoopFrame) { AddClip(c, name); }
        public void RemoveClip(string name) { m_States.RemoveAll(s => s.name == name); }
        public void RemoveClip(AnimationClip c) { m_States.RemoveAll(s => s.clip == c); }

        public bool Play() { return Play(clip?.name, PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { return Play(clip?.name, mode); }
        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        public bool Play(string name, PlayMode mode)
        {
            AnimationState s = State(name);
            foreach (AnimationState o in m_States) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.m_Playing = false;
            s.enabled = true;
            // This stub always answers true, where Unity's Play returns false when no clip has
            // that name.
            return true;
        }
        /// <summary>
        /// Nothing fades in this stub: a cross-fade is a plain Play, and the fade length is
        /// ignored.
        /// </summary>
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
        public void Blend(string name) { State(name).enabled = true; }
        public void Blend(string name, float targetWeight) { Blend(name); }
        public void Blend(string name, float targetWeight, float fadeLength) { Blend(name); }
        /// <summary>
        /// Nothing is queued in this stub. If anything is playing, the state is returned but never
        /// starts, unlike Unity, which plays it after the others end.
        /// </summary>
        public AnimationState PlayQueued(string name) { AnimationState s = State(name); if (!isPlaying) s.enabled = true; return s; }
        public AnimationState PlayQueued(string name, QueueMode q) { return PlayQueued(name); }
        public AnimationState PlayQueued(string name, QueueMode q, PlayMode mode) { return PlayQueued(name); }
        public AnimationState CrossFadeQueued(string name) { return PlayQueued(name); }
        public AnimationState CrossFadeQueued(string name, float fadeLength) { return PlayQueued(name); }
        public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode q) { return PlayQueued(name); }
        public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode q, PlayMode mode) { return PlayQueued(name); }
        public void Stop() { foreach (AnimationState s in m_States) s.m_Playing = false; }
        public void Stop(string name) { AnimationState s = m_States.FirstOrDefault(x => x.name == name); if (s != null) s.m_Playing = false; }
        public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
        public void Rewind(string name) { State(name).time = 0f; }
        public void Sample() { }
        public void SyncLayer(int layer) { }
        public IEnumerator GetEnumerator() { return m_States.ToList().GetEnumerator(); }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
        public bool isReadyToPlay { get { return true; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) { return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f }; }
    }

    public class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_Start;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float panStereo { get; set; }
        public float pan { get; set; }
        public int priority { get; set; } = 128;
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }
        /// <summary>
        /// The clock ignores pitch in this stub, while Unity's playback position moves faster or
        /// slower with pitch.
        /// </summary>
        public float time { get { return m_Playing ? Time.time - m_Start : 0f; } set { m_Start = Time.time - value; } }
        public bool isPlaying { get { return m_Playing && (loop || (clip != null && Time.time - m_Start < clip.length)); } }
        public void Play() { m_Playing = true; m_Start = Time.time; }
        /// <summary>
        /// The delay is ignored in this stub, where Unity waits that many samples at 44.1 kHz
        /// before playing.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); m_Start += delay; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { m_Playing = false; }
        /// <summary>
        /// Unlike Unity, this stub keeps no paused position: time reads 0 while paused, and UnPause
        /// keeps the old start, so the paused span counts as played.
        /// </summary>
        public void Pause() { m_Playing = false; }
        public void UnPause() { m_Playing = true; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
