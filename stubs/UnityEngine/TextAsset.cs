// Stand-in for the Unity engine (UnityEngine): TextAsset (raw text loaded by Resources from <path>.txt or <path>.json). Not the engine; just enough for the scripts.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_text;

        public TextAsset(string text) { m_text = text ?? ""; }

        public string text => m_text;
        public override string ToString() => m_text;
    }
}
