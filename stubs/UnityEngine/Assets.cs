// Stand-in for Unity's assets (materials, textures, sprites, audio clips) and the WWW texture download; no engine is available here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

		internal Material()
		{
		}

		public void SetTextureScale(string name, Vector2 value)
		{
			textureScales[name] = value;
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			textureOffsets[name] = value;
		}

		public Vector2 GetTextureOffset(string name)
		{
			return textureOffsets.TryGetValue(name, out Vector2 value) ? value : Vector2.zero;
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }

		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Sprite : Object
	{
		Sprite()
		{
		}

		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		/// <summary>
		/// Pivot is ignored here, unlike Unity, which stores it on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, objectName = texture?.name ?? "" };
		}
	}

	public sealed class AudioClip : Object
	{
		AudioClip()
		{
		}

		public float length { get; private set; }

		public static AudioClip Create(string name, float length)
		{
			return new AudioClip { objectName = name, length = length };
		}
	}

	public class WWW
	{
		public WWW(string url)
		{
			try
			{
				if (url is null || !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					error = "Cannot connect to destination host";
					return;
				}
				string path = new Uri(url).LocalPath;
				byte[] data = File.ReadAllBytes(path);
				if (data.Length < 24 || data[0] != 0x89 || Encoding.ASCII.GetString(data, 1, 3) != "PNG" || Encoding.ASCII.GetString(data, 12, 4) != "IHDR")
				{
					error = "Could not decode image: " + path;
					return;
				}
				texture = new Texture2D(BigEndian(data, 16), BigEndian(data, 20)) { name = Path.GetFileNameWithoutExtension(path) };
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		static int BigEndian(byte[] data, int offset) => data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];

		public string error { get; private set; }

		public Texture2D texture { get; private set; }

		/// <summary>
		/// Always true here, as the constructor does all the work; Unity's WWW loads
		/// asynchronously.
		/// </summary>
		public bool isDone => true;
	}
}
