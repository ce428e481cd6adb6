// Stand-in for Unity's renderers, meshes, text meshes and particle systems: data holders that draw nothing.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        Material instance;
        public Material sharedMaterial;
        public int sortingOrder;
        /// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get { return instance ?? (instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material()); }
            set { instance = value; sharedMaterial = value; }
        }
    }

    public partial class MeshRenderer : Renderer { }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        /// <summary>World box of the sprite at Unity's default 100 pixels per unit, centred on the object.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = sprite == null ? Vector3.zero : new Vector3(sprite.rect.width, sprite.rect.height, 0f) / 100f;
                return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale));
            }
        }
    }

    public partial class LineRenderer : Renderer
    {
        public float startWidth = 1f, endWidth = 1f;
        public Vector3[] positions = new Vector3[2];
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public partial class ParticleSystemRenderer : Renderer
    {
        public float lengthScale = 2f;
    }

    public partial class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Hands back the shared mesh itself and makes one only when none is set, whereas Unity's
        /// mesh getter gives this filter its own copy of an assigned shared mesh.
        /// </summary>
        public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
    }

    public partial class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>Plays nothing: Play, Pause, Stop and Simulate only keep its playing state.</summary>
    public partial class ParticleSystem : Component
    {
        bool playing = true;
        public bool isPlaying { get { return playing && gameObject.activeInHierarchy; } }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { ForEach(withChildren, p => p.playing = true); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { ForEach(withChildren, p => p.playing = false); }
        public void Simulate(float t, bool withChildren, bool restart) { ForEach(withChildren, p => p.playing = false); }
        void ForEach(bool withChildren, System.Action<ParticleSystem> act)
        {
            if (!withChildren) act(this);
            else foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
        }
    }

    public partial class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is dropped, whereas Unity keeps it as the bit count of the texture's
        /// depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }
}
