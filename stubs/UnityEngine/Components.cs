// Stand-in for the Unity engine: cameras, sound, particles, animation, lights, renderers, meshes, textures and materials, as plain state.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000;
		public bool orthographic;
		public RenderTexture targetTexture;
		public float[] layerCullDistances = new float[32];
		public static Camera main => Host.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

		public Ray ScreenPointToRay(Vector3 pos)
		{
			float w = targetTexture ? targetTexture.width : Screen.width, h = targetTexture ? targetTexture.height : Screen.height;
			float x = pos.x / w * 2 - 1, y = pos.y / h * 2 - 1, a = w / h, k = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			var t = transform;
			var d = t.rotation * new Vector3(x * k * a, y * k, 1);
			return orthographic ? new Ray(t.position + d + t.forward * (nearClipPlane - 1), t.forward) : new Ray(t.position + d * nearClipPlane, d);
		}
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// isPlaying changes only through Play and Stop in this stub; in Unity it also turns false
		/// by itself when a non-looping clip ends.
		/// </summary>
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public enum ParticleSystemRenderMode { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleEmitter : Component { }

	public class AnimationState
	{
		public float speed = 1, weight, normalizedTime;
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>
		/// An unknown name creates and keeps a new state in this stub, unlike Unity, which returns
		/// null.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
	}

	public enum LightShadows { None, Hard }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public class Projector : Behaviour
	{
		public float farClipPlane = 100;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		readonly Vector3[] points = new Vector3[2];
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public Vector3 GetPosition(int index) => points[index];
	}

	public sealed class Mesh : Object
	{
		Vector3[] v = new Vector3[0], n = new Vector3[0];
		Vector2[] u = new Vector2[0], u2 = new Vector2[0];
		int[] t = new int[0];
		public Vector3[] vertices { get => (Vector3[])v.Clone(); set => v = (Vector3[])value.Clone(); }
		public Vector3[] normals { get => (Vector3[])n.Clone(); set => n = (Vector3[])value.Clone(); }
		public Vector2[] uv { get => (Vector2[])u.Clone(); set => u = (Vector2[])value.Clone(); }
		public Vector2[] uv2 { get => (Vector2[])u2.Clone(); set => u2 = (Vector2[])value.Clone(); }
		/// <summary>
		/// Triangles are stored without checking their indices against the vertex count, unlike
		/// Unity, which refuses out-of-range indices with an error.
		/// </summary>
		public int[] triangles { get => (int[])t.Clone(); set => t = (int[])value.Clone(); }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] px;
		public Texture2D(int width, int height) { this.width = width; this.height = height; px = new Color[width * height]; }

		int At(int x, int y) => (y % height + height) % height * width + (x % width + width) % width;
		public Color GetPixel(int x, int y) => px[At(x, y)];
		public void SetPixel(int x, int y, Color color) => px[At(x, y)] = color;
		/// <summary>
		/// Apply does nothing in this stub, because pixels are read straight from the array; in
		/// Unity it uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

		public byte[] GetRawTextureData()
		{
			var b = new byte[px.Length * 4];
			for (int i = 0; i < px.Length; i++)
			{
				Color32 c = px[i];
				b[4 * i] = c.r; b[4 * i + 1] = c.g; b[4 * i + 2] = c.b; b[4 * i + 3] = c.a;
			}
			return b;
		}
		public void LoadRawTextureData(byte[] data)
		{
			for (int i = 0; i < px.Length; i++) px[i] = new Color32(data[4 * i], data[4 * i + 1], data[4 * i + 2], data[4 * i + 3]);
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, which returns null for a shader
		/// it can't find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }

		T Get<T>(string n) => values.TryGetValue(n, out var v) && v is T t ? t : default;
		public void SetFloat(string name, float value) => values[name] = value;
		public float GetFloat(string name) => Get<float>(name);
		public void SetVector(string name, Vector4 value) => values[name] = value;
		public Vector4 GetVector(string name) => Get<Vector4>(name);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// Its screen rectangle: the position and scale as fractions of the screen, widened by pixelInset.
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = Screen.width, h = Screen.height;
			return new Rect(p.x * w - s.x * w / 2 + pixelInset.x, p.y * h - s.y * h / 2 + pixelInset.y, s.x * w + pixelInset.width, s.y * h + pixelInset.height).Contains(screenPosition);
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}
}
