// Stand-in for the Unity engine (UnityEngine): Animator and AudioSource, whose playback state is worked out from Time.time when asked. Not the engine; just enough for the scripts.
using System;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public string name;
        public float normalizedTime;
        public bool loop;
        /// <summary>True for the state's name, or "Base Layer." + name.</summary>
        public bool IsName(string stateName) => stateName == name || stateName == "Base Layer." + name;
    }

    /// <summary>
    /// Plays one state at a time, named like a clip of runtimeAnimatorController.animationClips.
    /// normalizedTime = (Time.time - start) * speed / clip length; a missing clip or one of length 0 counts as done (1).
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] string m_state = "";
        [NonSerialized] float m_startTime;
        [NonSerialized] float m_startNorm;
        float m_speed = 1f;

        public float speed
        {
            get => m_speed;
            set { m_startNorm = RawNormalizedTime(); m_startTime = Time.time; m_speed = value; }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            m_state = StripLayer(stateName ?? "");
            m_startTime = Time.time;
            m_startNorm = float.IsInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimationClip clip = FindClip(m_state);
            return new AnimatorStateInfo
            {
                name = m_state, normalizedTime = RawNormalizedTime(),
                loop = clip != null && clip.isLooping,
            };
        }

        float RawNormalizedTime()
        {
            AnimationClip clip = FindClip(m_state);
            if (clip == null || clip.length <= 0f) return 1f;
            return m_startNorm + (Time.time - m_startTime) * m_speed / clip.length;
        }

        static string StripLayer(string s) => s.StartsWith("Base Layer.") ? s.Substring("Base Layer.".Length) : s;

        /// <summary>A clip named as the state, or whose name (a resource path) ends with "/" + state.</summary>
        AnimationClip FindClip(string state)
        {
            AnimationClip[] clips = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : null;
            if (clips == null || state == "") return null;
            foreach (AnimationClip c in clips)
                if (c != null && (c.name == state || c.name.EndsWith("/" + state))) return c;
            return null;
        }
    }

    /// <summary>
    /// Plays nothing audible. isPlaying is true after Play while the clip has a length and (loop or time &lt; length);
    /// a blank clip (length 0) never plays.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_startTime;
        [NonSerialized] float m_offset;

        float ClipLength => clip != null ? clip.length : 0f;
        float Elapsed => m_offset + (Time.time - m_startTime) * Math.Abs(pitch);

        public bool isPlaying => m_playing && ClipLength > 0f && (loop || Elapsed < ClipLength);

        /// <summary>Playback position in seconds.</summary>
        public float time
        {
            get
            {
                if (!m_playing) return m_offset;
                if (!isPlaying) return 0f;
                return loop ? Elapsed % ClipLength : Elapsed;
            }
            set { m_offset = Math.Max(0f, value); m_startTime = Time.time; }
        }

        public void Play()
        {
            if (isPlaying) m_offset = 0f;
            m_playing = true;
            m_startTime = Time.time;
        }

        public void Stop() { m_playing = false; m_offset = 0f; }
    }
}
