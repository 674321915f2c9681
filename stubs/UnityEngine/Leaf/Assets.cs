// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): art assets (Sprite, Texture, Shader, Material, clips, mixer group). Not the engine; just enough for the scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width = 100, height = 100;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A blank picture: a name (set by Resources) and a size in pixels.</summary>
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
        public Texture2D texture;
        public float pixelsPerUnit = 100f;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Holds named float and colour properties; any property name is accepted (the shader is a placeholder).</summary>
    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            if (source is null) return;
            name = source.name + " (Instance)";
            shader = source.shader;
            foreach (var kv in source.m_floats) m_floats[kv.Key] = kv.Value;
            foreach (var kv in source.m_colors) m_colors[kv.Key] = kv.Value;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public bool HasProperty(string property) => !string.IsNullOrEmpty(property);
        public void SetFloat(string property, float value) => m_floats[property] = value;
        public float GetFloat(string property) => m_floats.TryGetValue(property, out var v) ? v : 0f;
        public void SetColor(string property, Color value) => m_colors[property] = value;
        public Color GetColor(string property) => m_colors.TryGetValue(property, out var v) ? v : Color.white;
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

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { m_values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_values.TryGetValue(name, out value);
    }
}
