// Stands in for Unity's rendering types (renderers, materials, shaders, textures, meshes, GL, render settings):
// they hold their values and draw nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Material sharedMaterial;
		public Material[] sharedMaterials = new Material[0];

		/// <summary>Same as sharedMaterial (no per-renderer copy is made).</summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
	}

	public class MeshRenderer : Renderer
	{
		public bool receiveShadows = true;
		public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode;
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// Both calls do nothing here; Unity's LineRenderer keeps the count and the positions for
		/// drawing.
		/// </summary>
		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		/// <summary>
		/// Gives sharedMesh itself; Unity's mesh getter copies the shared mesh on first use, so
		/// edits made here reach all its users.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { }
		public void RecalculateNormals() { }
		public void Optimize() { }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public int renderQueue;

		public Material(Shader shader) { this.shader = shader; }

		public void SetTexture(string name, Texture value) { }
		public void SetMatrix(string name, Matrix4x4 value) { }
		public void SetInt(string name, int value) { }
		public bool SetPass(int pass) { return true; }
	}

	public class MaterialPropertyBlock
	{
		public void AddFloat(string name, float value) { }
		public void Clear() { }
	}

	/// <summary>
	/// Find in this stub never gives null, unlike Unity, which returns null for a shader it cannot
	/// find.
	/// </summary>
	public class Shader : Object
	{
		/// <summary>A shader object of that name (no shader code exists).</summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public float mipMapBias;
	}

	public class Texture2D : Texture
	{
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) { }
	}

	public class Font : Object
	{
	}

	/// <summary>Immediate-mode drawing: nothing is drawn.</summary>
	public static class GL
	{
		public const int LINES = 1;
		public const int QUADS = 7;

		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex(Vector3 v) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	/// <summary>Scene fog and light values (held only).</summary>
	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static FogMode fogMode { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Color ambientLight { get; set; }
		public static float flareFadeSpeed { get; set; }
		public static float flareStrength { get; set; }
		public static float haloStrength { get; set; }
	}
}
