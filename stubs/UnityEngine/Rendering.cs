// Stand-in for the Unity engine: a top-down orthographic camera, blank renders, PNG files, audio assets.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>Screen pixels per world unit of the orthographic view.</summary>
		public static float PixelsPerUnit = 40f;

		public RenderTexture targetTexture;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled && go.tag == "MainCamera" && go.activeInHierarchy)
						return camera;
				}
				return null;
			}
		}

		/// <summary>Screen x, y map to world x, z; the ray points straight down.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			// Ignores the camera's rotation and projection and always casts straight down from the
			// screen point, unlike Unity, which builds the ray from the camera's own projection.
			Vector3 eye = transform.position;
			return new Ray(new Vector3(eye.x + (position.x - Screen.width / 2f) / PixelsPerUnit, eye.y,
			                           eye.z + (position.y - Screen.height / 2f) / PixelsPerUnit), Vector3.down);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3((position.x - eye.x) * PixelsPerUnit + Screen.width / 2f,
			                   (position.z - eye.z) * PixelsPerUnit + Screen.height / 2f, eye.y - position.y);
		}

		/// <summary>Renders a blank image into the target texture.</summary>
		public void Render()
		{
			// Only clears the target to black, unlike Unity, which draws the scene into it.
			if (targetTexture != null)
				Array.Clear(targetTexture.pixels, 0, targetTexture.pixels.Length);
		}
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material _material;

		/// <summary>This renderer's own material.</summary>
		public Material material { get { return _material ?? (_material = new Material()); } }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		internal readonly byte[] pixels;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}
	}

	public class Texture2D : Texture
	{
		private readonly byte[] _pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			_pixels = new byte[width * height * 3];
		}

		/// <summary>Copies a block of the active render texture into this texture.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height && y + destY < height; y++)
				for (int x = 0; x < (int)source.width && x + destX < width; x++)
					for (int c = 0; c < 3; c++)
					{
						int sx = (int)source.x + x, sy = (int)source.y + y;
						bool inside = from != null && sx < from.width && sy < from.height;
						_pixels[((y + destY) * width + x + destX) * 3 + c] = inside ? from.pixels[(sy * from.width + sx) * 3 + c] : (byte)0;
					}
		}

		/// <summary>The texture's RGB pixels as a PNG file.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			MemoryStream data = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(data, CompressionLevel.Fastest, true))
			{
				for (int y = height - 1; y >= 0; y--)
				{
					zlib.WriteByte(0);
					zlib.Write(_pixels, y * width * 3, width * 3);
				}
			}
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteInt(head, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			png.Write(head, 0, 8);
			png.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			WriteInt(tail, 0, (int)~crc);
			png.Write(tail, 0, 4);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only marks the source as playing when a clip is set, and isPlaying then stays true until
		/// Stop, unlike Unity, where it turns false once a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}
}
