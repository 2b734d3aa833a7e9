// Stand-in for the Unity engine's rendering types: cameras, renderers, sprites, textures, materials and canvas
// groups. Nothing is drawn; they only hold their state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
        [SerializeField] Rect m_Rect;

        // The sprite's rectangle in its texture, in pixels (zero for a blank placeholder).
        public Rect rect { get { return m_Rect; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            mainTextureScale = source.mainTextureScale;
            foreach (var kv in source.textureOffsets) textureOffsets[kv.Key] = kv.Value;
        }

        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Vector2 mainTextureOffset
        {
            get { Vector2 v; textureOffsets.TryGetValue("_MainTex", out v); return v; }
            set { SetTextureOffset("_MainTex", value); }
        }

        public void SetTextureOffset(string name, Vector2 value) { textureOffsets[name] = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        bool ownMaterial;

        // As in the engine, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    m_Material = m_Material != null ? new Material(m_Material) : new Material();
                    ownMaterial = true;
                }
                return m_Material;
            }
            set { m_Material = value; ownMaterial = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_FlipX;

        public Sprite sprite { get { return m_Sprite; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
    }

    public class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;

        // The first active and enabled camera tagged MainCamera, as in the engine.
        public static Camera main
        {
            get
            {
                foreach (Camera cam in Object.FindObjectsOfType(typeof(Camera)))
                    if (cam.isActiveAndEnabled && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }
}
