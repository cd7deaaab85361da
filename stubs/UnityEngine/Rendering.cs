// Stand-in for the Unity engine: cameras, renderers, materials, textures and meshes. Nothing is drawn;
// each keeps what is set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TextureFormat { RGB565 = 7 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5, depth, nearClipPlane = 0.3f, farClipPlane = 1000;
		public bool orthographic;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		float? _aspect;
		public float aspect { get { return _aspect ?? (float)Screen.width / Screen.height; } set { _aspect = value; } }

		// The enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Active<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		float TanY { get { return Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2); } }

		Vector3 Local(Vector3 screen, float z)
		{
			float nx = screen.x / Screen.width * 2 - 1, ny = screen.y / Screen.height * 2 - 1;
			return new Vector3(nx * TanY * aspect * z, ny * TanY * z, z);
		}

		/// <summary>
		/// Unlike Unity, these conversions always project in perspective over the whole screen,
		/// ignoring orthographic and the camera's rect.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 screen)
		{
			Vector3 near = transform.position + transform.rotation * Local(screen, nearClipPlane);
			return new Ray(near, near - transform.position);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen) { return transform.position + transform.rotation * Local(screen, screen.z); }

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float nx = l.x / (l.z * TanY * aspect), ny = l.y / (l.z * TanY);
			return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, l.z);
		}
	}

	public class Light : Behaviour { }
	public class Projector : Behaviour { public Material material; }

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;
		bool owned;
		public Material sharedMaterial { get { return _material; } set { _material = value; owned = false; } }
		// The first read gives this renderer a copy of its own, as Unity does; a material that is set is kept as it is.
		public Material material
		{
			get
			{
				if (!owned && _material != null) _material = new Material(_material);
				owned = true;
				return _material;
			}
			set { _material = value; owned = true; }
		}
		internal void Unshare() { owned = false; }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Sprite : Object { }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		internal static Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();
		/// <summary>
		/// Any name yields a shader here, made once and cached, while Unity returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			lock (found)
			{
				Shader s;
				if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
				return s;
			}
		}
		public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		Dictionary<string, object> values = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			values = new Dictionary<string, object>(source.values); name = source.name;
		}
		public void SetFloat(string name, float value) { values[name] = value; }
		public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; else values[name] = value; }
		/// <summary>
		/// Does nothing and always returns true, while Unity activates the pass for immediate
		/// drawing and can return false.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public static Texture2D CreateExternalTexture(int width, int height, TextureFormat format, bool mipmap, bool linear, IntPtr nativeTex)
		{
			return new Texture2D(width, height) { name = "external " + nativeTex };
		}
	}

	public class RenderTexture : Texture
	{
		public int depth, antiAliasing = 1;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public void Release() { }
		public void DiscardContents() { }
	}

	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		/// <summary>
		/// Unity's triangles copies the array both ways and checks the indices, but this field
		/// shares the array it is given.
		/// </summary>
		public int[] triangles = new int[0];
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public void RecalculateNormals() { }
		/// <summary>
		/// Neither does anything here: normals are never computed, and vertices stay readable after
		/// markNoLongerReadable is true.
		/// </summary>
		public void UploadMeshData(bool markNoLongerReadable) { }
	}

	public class MeshFilter : Component { public Mesh mesh; }

	public static class Graphics
	{
		public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public class GUIStyleState { public Color textColor; }
	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUILayout
	{
		// What OnGUI drew this frame, for the host to print.
		public static List<string> labels = new List<string>();
		public static void Label(string text, GUIStyle style) { labels.Add(text); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center, size = Vector3.one;

		// The ray meets this collider's box, in its own space; returns the distance or -1.
		internal float Intersect(Ray ray)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9)
				{
					if (Math.Abs(os[i]) > hs[i] + 1e-6f) return -1;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			// As in Unity, a ray that starts inside a collider does not hit it.
			return tmax < tmin || tmin < 0 ? -1 : tmin;
		}
	}

	public class BoxCollider : Collider { }
	public class MeshCollider : Collider { }
	public class Rigidbody : Component { public bool freezeRotation; }

	public static class Physics
	{
		// The nearest enabled collider of an active object along the ray.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider c in Engine.Active<Collider>())
			{
				float t = c.enabled ? c.Intersect(ray) : -1;
				if (t >= 0 && t < best) { best = t; hit.collider = c; hit.distance = t; hit.point = ray.GetPoint(t); }
			}
			return hit.collider != null;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
