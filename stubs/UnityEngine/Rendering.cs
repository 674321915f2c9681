// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): renderers, TextMesh, SortingGroup, Camera and Screen. Not the engine; just enough for the scripts.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Gives a component its own copy of a shared material the first time .material is read.</summary>
    static class MaterialInstances
    {
        // Kept outside the component so a copied component (Instantiate) never shares its original's instance.
        static readonly ConditionalWeakTable<object, Material> s_owned = new ConditionalWeakTable<object, Material>();

        public static Material Get(object owner, ref Material shared)
        {
            if (s_owned.TryGetValue(owner, out var own) && ReferenceEquals(own, shared) && !(own is null)) return own;
            own = shared is null ? new Material { name = "Default Material (Instance)" } : new Material(shared);
            s_owned.AddOrUpdate(owner, own);
            shared = own;
            return own;
        }

        public static void Set(object owner, ref Material shared, Material value)
        {
            shared = value;
            if (value is null) s_owned.Remove(owner); else s_owned.AddOrUpdate(owner, value);
        }
    }

    public class Renderer : Behaviour
    {
        public Material m_material;
        public int sortingOrder;

        /// <summary>This renderer's own material, copied from the shared one on first read.</summary>
        public Material material
        {
            get => MaterialInstances.Get(this, ref m_material);
            set => MaterialInstances.Set(this, ref m_material, value);
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public Vector2 size = Vector2.one;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>Screen size in pixels (portrait 720x1280 by default; the host may set it).</summary>
    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    /// <summary>An orthographic camera. By default one world unit is one screen pixel (orthographicSize = half the screen height).</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 640f;

        float PixelsToWorld => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 p = transform.position;
            float k = PixelsToWorld;
            return new Vector3(p.x + (screen.x - Screen.width / 2f) * k, p.y + (screen.y - Screen.height / 2f) * k, p.z + screen.z);
        }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}
