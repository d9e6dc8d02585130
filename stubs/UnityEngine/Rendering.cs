// Stand-in for Unity's engine (UnityEngine.dll): not Unity, a plain replacement that lets the game's own classes run.
// This file: what Unity would render. Nothing is drawn: renderers, materials, particles, sprites, GUI and gizmo calls
// keep their state so that the game (and a test) can read it back. Camera projection and Texture2D pixels are real.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {

	public class Shader : Object {
		public bool isSupported { get { return true; } }
	}

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture {
		Color[] pixels;
		public Texture2D (int width, int height) : this(width, height, TextureFormat.RGBA32, false) {}
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) {
			this.width = width; this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel (int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		public void Apply () {}
		// copies from the screen: nothing is rendered, so the screen is black
		public void ReadPixels (Rect source, int destX, int destY) {
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}
		public byte[] EncodeToPNG () {
			using (MemoryStream raw = new MemoryStream()) {
				for (int y = height - 1; y >= 0; y--) {
					raw.WriteByte(0);
					for (int x = 0; x < width; x++) {
						Color c = pixels[y * width + x];
						raw.WriteByte(B(c.r)); raw.WriteByte(B(c.g)); raw.WriteByte(B(c.b)); raw.WriteByte(B(c.a));
					}
				}
				using (MemoryStream png = new MemoryStream()) {
					png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
					byte[] ihdr = new byte[13];
					BigEndian(ihdr, 0, (uint)width); BigEndian(ihdr, 4, (uint)height);
					ihdr[8] = 8; ihdr[9] = 6;
					Chunk(png, "IHDR", ihdr);
					using (MemoryStream z = new MemoryStream()) {
						using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
						Chunk(png, "IDAT", z.ToArray());
					}
					Chunk(png, "IEND", new byte[0]);
					return png.ToArray();
				}
			}
		}
		static byte B (float f) { return (byte)Mathf.Clamp(Mathf.RoundToInt(f * 255f), 0, 255); }
		static void BigEndian (byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk (Stream s, string type, byte[] data) {
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8); s.Write(data, 0, data.Length);
			uint crc = 0xffffffff;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			byte[] tail = new byte[4];
			BigEndian(tail, 0, crc ^ 0xffffffff);
			s.Write(tail, 0, 4);
		}
		static uint Crc (uint crc, byte b) {
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}

	public class RenderTexture : Texture {
		public RenderTexture (int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
		public static RenderTexture GetTemporary (int width, int height, int depth) { return new RenderTexture(width, height, depth); }
		public static void ReleaseTemporary (RenderTexture temp) {}
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Vector2 pivot { get; private set; }
		// in units, around the pivot
		public Bounds bounds {
			get {
				Vector2 size = rect.size / pixelsPerUnit;
				return new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), new Vector3(size.x, size.y, 0f));
			}
		}
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material (Shader shader) { this.shader = shader; }
		public Material (Material source) {
			shader = source.shader;
			foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
			foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
			foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
			foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
		}
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor (string name, Color value) { colors[name] = value; }
		public Color GetColor (string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
		public void SetFloat (string name, float value) { floats[name] = value; }
		public float GetFloat (string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
		public void SetTexture (string name, Texture value) { textures[name] = value; }
		public Texture GetTexture (string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
		public void SetTextureOffset (string name, Vector2 offset) { offsets[name] = offset; }
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public class Renderer : Component {
		Material mat;
		Material[] mats;
		bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public Material material {
			get { if (mat == null) mat = new Material((Shader)null); return mat; }
			set { mat = value; }
		}
		public Material[] materials {
			get { if (mats == null) mats = new[] { material }; return mats; }
			set { mats = value; if (value != null && value.Length > 0) mat = value[0]; }
		}
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer {}
	public class ParticleSystemRenderer : Renderer {}

	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TrailRenderer : Renderer {
		public float time { get; set; } = 5f;
		public void Clear () {}
	}

	public class LineRenderer : Renderer {
		readonly List<Vector3> positions = new List<Vector3>();
		public Color startColor { get; private set; } = Color.white;
		public Color endColor { get; private set; } = Color.white;
		public void SetPosition (int index, Vector3 position) {
			while (positions.Count <= index) positions.Add(Vector3.zero);
			positions[index] = position;
		}
		public void SetColors (Color start, Color end) { startColor = start; endColor = end; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextMesh : Component {
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class Halo : Behaviour {}

	public class Light : Behaviour {
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}

	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour {
		public static Camera main {
			get {
				foreach (Object o in Host.LiveObjects(typeof(Camera))) {
					Camera c = (Camera)o;
					if (c.enabled && c.tag == "MainCamera") return c;
				}
				return null;
			}
		}
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		public TransparencySortMode transparencySortMode { get; set; }
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int renderCount { get; private set; }
		public void Render () { renderCount++; }

		// half extents of the view at a depth
		Vector2 HalfView (float depth) {
			float h = depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}
		public Vector3 WorldToViewportPoint (Vector3 p) {
			Vector3 d = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 half = HalfView(d.z);
			return new Vector3(0.5f + 0.5f * d.x / half.x, 0.5f + 0.5f * d.y / half.y, d.z);
		}
		public Vector3 ViewportToWorldPoint (Vector3 v) {
			Vector2 half = HalfView(v.z);
			Vector3 d = new Vector3((v.x - 0.5f) * 2f * half.x, (v.y - 0.5f) * 2f * half.y, v.z);
			return transform.position + transform.rotation * d;
		}
		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Vector3 ScreenToWorldPoint (Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z)); }
	}

	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
			public float size { get; set; }
			public Color color { get; set; }
		}
		public struct Burst {
			public float time; public short minCount, maxCount;
			public Burst (float time, short minCount, short maxCount) { this.time = time; this.minCount = minCount; this.maxCount = maxCount; }
		}

		readonly List<Particle> particles = new List<Particle>();
		bool playing = true;
		float emitAccumulator;
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public Color startColor { get; set; } = Color.white;
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5f;
		const int maxParticles = 1000;
		public bool isPlaying { get { return playing; } }
		public int particleCount { get { return particles.Count; } }

		public void Play () { playing = true; }
		public void Stop () { playing = false; }
		public void Pause () { playing = false; }
		public void Clear () { particles.Clear(); }
		void Emit (int count) {
			for (int i = 0; i < count && particles.Count < maxParticles; i++) {
				particles.Add(new Particle { position = transform.position, velocity = Random.insideUnitSphere * startSpeed, lifetime = startLifetime, startLifetime = startLifetime, size = 1f, color = startColor });
			}
		}
		public int GetParticles (Particle[] target) {
			int n = Math.Min(target.Length, particles.Count);
			for (int i = 0; i < n; i++) target[i] = particles[i];
			return n;
		}
		public void SetParticles (Particle[] source, int size) {
			particles.Clear();
			for (int i = 0; i < size && i < source.Length; i++) if (source[i].lifetime > 0f) particles.Add(source[i]);
		}

		// particles age and move; a playing system emits at its rate
		internal override void EngineUpdate (float dt) {
			dt *= playbackSpeed;
			for (int i = particles.Count - 1; i >= 0; i--) {
				Particle p = particles[i];
				p.lifetime -= dt;
				p.position += p.velocity * dt;
				if (p.lifetime <= 0f) particles.RemoveAt(i); else particles[i] = p;
			}
			if (playing && enableEmission) {
				emitAccumulator += emissionRate * dt;
				int n = (int)emitAccumulator;
				emitAccumulator -= n;
				Emit(n);
			}
		}
	}

	public class GUIStyleState { public Color textColor { get; set; } = Color.white; }
	public class GUIStyle {
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
	}
	public class GUISkin : Object {
		public GUIStyle label { get; set; } = new GUIStyle();
	}

	// OnGUI calls of the current frame, kept for reading back
	public static class GUI {
		public static readonly List<string> labels = new List<string>();
		public static readonly List<Texture> textures = new List<Texture>();
		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; set; } = new GUISkin();
		internal static void Reset () { labels.Clear(); textures.Clear(); color = Color.white; }
		public static void Label (Rect position, string text) { labels.Add(text); }
		public static void Label (Rect position, string text, GUIStyle style) { labels.Add(text); }
		public static void DrawTexture (Rect position, Texture image) { textures.Add(image); }
	}

	public static class Gizmos {
		public static Color color { get; set; } = Color.white;
		internal static void Reset () { color = Color.white; }
		public static void DrawLine (Vector3 from, Vector3 to) {}
		public static void DrawRay (Vector3 from, Vector3 direction) {}
		public static void DrawWireCube (Vector3 center, Vector3 size) {}
		public static void DrawWireSphere (Vector3 center, float radius) {}
		public static void DrawIcon (Vector3 center, string name) {}
		public static void DrawIcon (Vector3 center, string name, bool allowScaling) {}
	}

	public static class Graphics {
		public static int blitCount { get; private set; }
		internal static void Reset () { blitCount = 0; }
		public static void Blit (Texture source, RenderTexture dest) { blitCount++; }
		public static void Blit (Texture source, RenderTexture dest, Material mat) { blitCount++; }
		public static void Blit (Texture source, RenderTexture dest, Material mat, int pass) { blitCount++; }
		public static void BlitMultiTap (Texture source, RenderTexture dest, Material mat, params Vector2[] offsets) { blitCount++; }
	}
}
