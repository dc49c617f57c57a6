// Stand-in for the Unity engine (UnityEngine): renderers, materials, shaders, textures, lights, Graphics and SystemInfo; values are kept and read back, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;
        Material shared;
        [NonCloned] bool ownsMaterial;

        public Material sharedMaterial { get { return shared; } set { shared = value; ownsMaterial = false; } }
        /// <summary>This renderer's own copy of its material, made on first access (a blank material when it has none);
        /// a material assigned from outside is copied on the next read, so changes never reach other renderers.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    shared = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material((Shader)null) { name = "Default-Material (Instance)" };
                    ownsMaterial = true;
                }
                return shared;
            }
            set { sharedMaterial = value; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class Shader : Object
    {
        internal Shader() { }
        /// <summary>Answers a shader of that name (every name exists here).</summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;

        internal Material() { name = "New Material"; }
        public Material(Shader shader) : this() { this.shader = shader; }
        public Material(Material source) : this()
        {
            name = source.name; shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Color color { get { Color c; return colors.TryGetValue("_Color", out c) ? c : Color.white; } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { Texture t; return textures.TryGetValue("_MainTex", out t) ? t : null; } set { SetTexture("_MainTex", value); } }
        public void SetTexture(string property, Texture value) { textures[property] = value; }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { float f; return floats.TryGetValue(property, out f) ? f : 0f; }
    }

    public class Texture : Object { internal Texture() { } }
    public class Texture2D : Texture { internal Texture2D() { } }
    public class RenderTexture : Texture
    {
        /// <summary>
        /// The width, height and depth only go into the name and are not kept, unlike Unity, whose
        /// RenderTexture keeps them as its width, height and depth.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { name = "RenderTexture " + width + "x" + height; }
    }
    public class MovieTexture : Texture
    {
        internal MovieTexture() { }
        /// <summary>Read-back only: true between Play and Stop.</summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class Graphics
    {
        /// <summary>The last blit's arguments, recorded only.</summary>
        internal static Texture lastSource, lastDest;
        internal static Material lastMaterial;
        public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null); }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { lastSource = source; lastDest = dest; lastMaterial = mat; }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }

    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
        public float range = 10f;
    }
}
