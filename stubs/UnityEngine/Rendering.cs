// Stand-in for the game engine's (4.x API) cameras, colliders, renderers, materials, textures and meshes.
// Nothing is drawn: these keep the values that the scripts set and read. Pictures are decoded and
// encoded through StbImageSharp and StbImageWriteSharp.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Component {
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = Color.black;
		public float fieldOfView = 60;

		// The first camera made that still exists.
		public static Camera main {
			get {
				foreach (GameObject go in Host.objects) {
					Camera c = go.GetComponent<Camera>();
					if (c != null) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float Tan { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return Screen.width / (float)Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p) {
			float t = Tan;
			Vector3 d = new Vector3((2 * p.x / Screen.width - 1) * t * Aspect, (2 * p.y / Screen.height - 1) * t, 1);
			return new Ray(transform.position, transform.rotation * d.normalized);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			float t = Tan;
			return transform.position + transform.rotation * new Vector3((2 * v.x - 1) * t * Aspect * v.z, (2 * v.y - 1) * t * v.z, v.z);
		}
	}

	// A box at its object's world position, as large as its world scale.
	public class Collider : Component { }

	public static class Physics {
		/// <summary>
		/// Boxes ignore rotation here. A ray that starts inside a box hits it, whereas the engine's
		/// Raycast misses colliders the ray starts in.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in Host.objects) {
				Collider c = go.GetComponent<Collider>();
				if (c == null || !go.activeInHierarchy) continue;
				float d = Distance(ray, go.transform.position, go.transform.lossyScale / 2);
				if (d < best) { best = d; hitInfo.collider = c; }
			}
			return hitInfo.collider != null;
		}

		static float Distance(Ray ray, Vector3 center, Vector3 half) {
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x - center.x, ray.origin.y - center.y, ray.origin.z - center.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] h = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-9f) {
					if (Math.Abs(o[i]) > h[i]) return float.MaxValue;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : float.MaxValue;
		}
	}

	public class Shader : Object {
		/// <summary>
		/// Any name gives a shader here; the engine gives null for a name it cannot find.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object {
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		internal Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			floats = new Dictionary<string, float>(source.floats);
			matrices = new Dictionary<string, Matrix4x4>(source.matrices);
		}

		internal override Object Copy() { return new Material(this); }

		/// <summary>
		/// Only _Color is kept here; the engine stores a colour under any property name.
		/// </summary>
		public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public void SetMatrix(string propertyName, Matrix4x4 value) { matrices[propertyName] = value; }
	}

	// A component that holds a shared asset, and its own copy of it from first use (a clone shares it again).
	public abstract class AssetHolder<T> : Component where T : Object {
		private T current;
		private bool own;

		protected T Shared { get { return current; } set { current = value; own = false; } }

		protected T Own(Func<T> blank) {
			if (!own) { current = current == null ? blank() : (T)current.Copy(); own = true; }
			return current;
		}

		protected void SetOwn(T value) { current = value; own = true; }

		internal override Component CloneTo(GameObject owner) {
			AssetHolder<T> c = (AssetHolder<T>)base.CloneTo(owner);
			c.own = false;
			return c;
		}
	}

	public class Renderer : AssetHolder<Material> {
		public Material sharedMaterial { get { return Shared; } set { Shared = value; } }
		public Material material { get { return Own(() => new Material((Shader)null)); } set { SetOwn(value); } }
	}

	public class MeshRenderer : Renderer { }

	public class ParticleEmitter : Component {
		public float minEmission, maxEmission;
	}

	public class Mesh : Object {
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
		public Bounds bounds;
	}

	public class MeshFilter : AssetHolder<Mesh> {
		public Mesh mesh { get { return Own(() => new Mesh()); } set { SetOwn(value); } }
	}

	public enum TextureFormat { RGB24 = 3, ETC_RGB4 = 34 }

	public class Texture : Object {
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	// Pixels are kept bottom row first, as the engine keeps them.
	public class Texture2D : Texture {
		private int w, h;
		private Color[] pixels;

		public Texture2D(int width, int height) { w = width; h = height; pixels = new Color[w * h]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public override int width { get { return w; } }
		public override int height { get { return h; } }

		internal override Object Copy() {
			Texture2D t = (Texture2D)MemberwiseClone();
			t.pixels = (Color[])pixels.Clone();
			return t;
		}

		// Decodes a PNG or JPEG and takes the picture's size; no data throws, as in the engine.
		public bool LoadImage(byte[] data) {
			if (data == null) throw new ArgumentNullException("data");
			StbImageSharp.ImageResult image;
			try {
				image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			} catch (Exception) {
				return false;
			}
			w = image.Width;
			h = image.Height;
			pixels = new Color[w * h];
			for (int i = 0; i < pixels.Length; i++) {
				int at = ((h - 1 - i / w) * w + i % w) * 4;
				pixels[i] = new Color(image.Data[at] / 255f, image.Data[at + 1] / 255f, image.Data[at + 2] / 255f, image.Data[at + 3] / 255f);
			}
			return true;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
		public void Apply() { }

		Color Pixel(int x, int y) {
			return pixels[Math.Max(0, Math.Min(h - 1, y)) * w + Math.Max(0, Math.Min(w - 1, x))];
		}

		public Color GetPixelBilinear(float u, float v) {
			float x = u * w - 0.5f, y = v * h - 0.5f;
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			float fx = x - x0, fy = y - y0;
			Color a = Mix(Pixel(x0, y0), Pixel(x0 + 1, y0), fx), b = Mix(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), fx);
			return Mix(a, b, fy);
		}

		static Color Mix(Color a, Color b, float t) {
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public byte[] EncodeToPNG() {
			byte[] data = new byte[w * h * 4];
			for (int i = 0; i < pixels.Length; i++) {
				int at = ((h - 1 - i / w) * w + i % w) * 4;
				Color c = pixels[i];
				data[at] = Byte(c.r); data[at + 1] = Byte(c.g); data[at + 2] = Byte(c.b); data[at + 3] = Byte(c.a);
			}
			MemoryStream stream = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}

		static byte Byte(float f) { return (byte)Math.Round(Math.Max(0, Math.Min(1, f)) * 255); }
	}
}
