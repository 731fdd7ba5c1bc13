// Stand-in for Unity's engine: render-side data (Material, Shader, Texture2D, Mesh, Renderer, Collider, Camera) kept headless.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out var s) || s.destroyed) found[name] = s = new Shader { name = name };
            return s;
        }
        /// <summary>
        /// Every shader reports queue 2000 here; in Unity the value comes from the shader itself.
        /// </summary>
        public int renderQueue => 2000;
    }

    public class Material : Object
    {
        int queue = -1;
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public int renderQueue { get => queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; set => queue = value; }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); shader = source.shader; queue = source.queue; }
        public void CopyPropertiesFromMaterial(Material mat)
        {
            mainTexture = mat.mainTexture; color = mat.color;
        }
    }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { w = width; h = height; }
        // Reads only the size from a PNG or JPEG header; the pixels stay blank.
        public bool LoadImage(byte[] data)
        {
            var size = ImageSize(data);
            if (size == null) { w = h = 8; return false; }
            (w, h) = size.Value;
            return true;
        }
        internal static (int, int)? ImageSize(byte[] d)
        {
            if (d == null) return null;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
                return ((d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19], (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23]);
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
                for (int i = 2; i + 9 < d.Length;)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    int marker = d[i + 1], len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        return ((d[i + 7] << 8) | d[i + 8], (d[i + 5] << 8) | d[i + 6]);
                    i += 2 + len;
                }
            return null;
        }
    }

    public sealed class Mesh : Object
    {
        readonly List<int[]> subMeshes = new List<int[]> { new int[0] };
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int vertexCount => vertices.Length;
        public int subMeshCount
        {
            get => subMeshes.Count;
            set { while (subMeshes.Count < value) subMeshes.Add(new int[0]); while (subMeshes.Count > Math.Max(value, 1)) subMeshes.RemoveAt(subMeshes.Count - 1); }
        }
        public int[] triangles
        {
            get { var all = new List<int>(); foreach (var s in subMeshes) all.AddRange(s); return all.ToArray(); }
            set { subMeshes.Clear(); subMeshes.Add(value ?? new int[0]); }
        }
        public void SetTriangles(int[] triangles, int submesh) { subMeshCount = Math.Max(subMeshCount, submesh + 1); subMeshes[submesh] = triangles ?? new int[0]; }
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; subMeshes.Clear(); subMeshes.Add(new int[0]); }
        public void RecalculateBounds() { }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set => mats = new[] { value }; }
        /// <summary>
        /// material hands out the shared instance here; Unity gives the renderer its own copy on
        /// first read, so edits made here reach every renderer sharing it.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        internal override void OnCloned() => mats = (Material[])mats.Clone();
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
        public float near { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float pixelWidth => Screen.width * rect.width;
        public float pixelHeight => Screen.height * rect.height;
        public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
    }
}
