// Stand-in for the Unity engine's animation, sound, rendering, immediate GUI and Android bridge
// (plain): each keeps what is set on it so that the host can read it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// ReadPixels and Apply below do nothing, whereas Unity copies pixels from the active render
	/// target and uploads them, so EncodeToPNG always encodes blank pixels.
	/// </summary>
	public class Animator : Behaviour
	{
		public bool animatePhysics;
		public readonly List<string> triggers = new List<string>();
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetTrigger(string name) => triggers.Add(name);
		public void SetBool(string name, bool value) => bools[name] = value;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying;
		public readonly List<AudioClip> shots = new List<AudioClip>();
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => shots.Add(clip);
	}

	public class Sprite : Object { }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>A valid PNG of the texture's size, all pixels blank.</summary>
		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			foreach (int v in new[] { width, height }) header.Write(BigEndian(v));
			header.Write(new byte[] { 8, 6, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			var data = new MemoryStream();
			using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
				z.Write(new byte[(width * 4 + 1) * height]);
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

		static void Chunk(Stream s, string type, byte[] body)
		{
			byte[] typed = new byte[body.Length + 4];
			for (int i = 0; i < 4; i++) typed[i] = (byte)type[i];
			body.CopyTo(typed, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typed)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			s.Write(BigEndian(body.Length));
			s.Write(typed);
			s.Write(BigEndian((int)~crc));
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		/// <summary>
		/// The depth argument is ignored here, while Unity uses it for the depth buffer.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetTexture(string name, Texture t) => textures[name] = t;
		public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
		public void SetColor(string name, Color c) => colors[name] = c;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public float aspect = 16f / 9f;
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera") is { Length: > 0 } c ? c[0].GetComponent<Camera>() : null;
		public void ResetAspect() => aspect = (float)Screen.width / Screen.height;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public static class RenderSettings
	{
		public static float ambientIntensity = 1f;
		public static Material skybox = new Material();
	}

	public static class Graphics
	{
		public static RenderTexture target;
		public static void SetRenderTarget(RenderTexture rt) => target = rt;
	}

	public static class GL
	{
		public static Color clearedTo;
		/// <summary>
		/// Both flags are ignored and only the colour is kept, whereas Unity clears the chosen
		/// buffers of the current target.
		/// </summary>
		public static void Clear(bool depth, bool color, Color background) => clearedTo = background;
	}

	public static class GUI
	{
		/// <summary>The labels drawn in this frame's OnGUI, for the host to read.</summary>
		public static readonly List<string> labels = new List<string>();
		public static void Label(Rect position, string text) => labels.Add(text);
	}

	/// <summary>Answers the package-manager calls from the list of installed packages the host sets.</summary>
	public class AndroidJavaObject
	{
		public static readonly List<string> installedPackages = new List<string>();
		object value;

		/// <summary>
		/// Only the three package-list method names get answers; any other name gives an empty
		/// object and no arguments reach Java, unlike Unity, which calls the named Java method.
		/// </summary>
		public T Call<T>(string method, params object[] args) => (T)(method switch
		{
			"getInstalledPackages" => new AndroidJavaObject { value = installedPackages },
			"size" => ((List<string>)value).Count,
			"get" => new AndroidJavaObject { value = ((List<string>)value)[(int)args[0]] },
			_ => (object)new AndroidJavaObject(),
		});

		public T Get<T>(string field) => (T)value;
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
		public T GetStatic<T>(string field) => (T)(object)new AndroidJavaObject();
	}
}
