// Stand-in for the Unity engine (UnityEngine): Resources.Load, reading the JSON data under Assets/Game/Resources. Not the engine; just enough for the scripts.
namespace UnityEngine
{
    /// <summary>Loads &lt;EngineHost.ResourcesRoot&gt;/Assets/Game/Resources/&lt;path&gt;.json. Prefabs come back as
    /// templates (Instantiate them); ScriptableObjects are loaded once and shared. Missing file: null, except
    /// art types (Sprite, AudioClip, Material, AnimationClip, RuntimeAnimatorController), which get a
    /// blank placeholder named by the path. TextAsset reads &lt;path&gt;.txt or &lt;path&gt;.json raw.</summary>
    public static class Resources
    {
        public static Object Load(string path) => JsonAssetLoader.Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => JsonAssetLoader.Load(path, typeof(T)) as T;
    }
}
