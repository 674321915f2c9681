// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): art assets (Sprite, Material, clips, mixer group). Not the engine; just enough for the scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank picture: a name (set by Resources) and a size in pixels.</summary>
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    /// <summary>Holds named float properties; any property name is accepted (the shader is a placeholder).</summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public Material() { }
        public Material(Material source)
        {
            if (source is null) return;
            name = source.name + " (Instance)";
            foreach (var kv in source.m_floats) m_floats[kv.Key] = kv.Value;
        }

        public void SetFloat(string property, float value) => m_floats[property] = value;
        public float GetFloat(string property) => m_floats.TryGetValue(property, out var v) ? v : 0f;
    }

    /// <summary>An animation clip: only its name, length in seconds (0 for a blank one) and looping flag.</summary>
    public class AnimationClip : Object
    {
        public float length;
        public bool isLooping;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    /// <summary>A sound: only its length in seconds (0 for a blank one, which ends at once).</summary>
    public class AudioClip : Object
    {
        public float length;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
