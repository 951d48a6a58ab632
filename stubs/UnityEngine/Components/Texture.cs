// Stand-in for the Unity engine's textures (Texture, Texture2D, RenderTexture) and Sprite: sizes and pixels
// in memory; nothing is rendered, so ReadPixels gives blank (opaque black) pixels; EncodeToPNG writes a real PNG.
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Clamp = 1
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	public class Texture : Object
	{
		internal int w;
		internal int h;

		public virtual int width
		{
			get { return w; }
		}

		public virtual int height
		{
			get { return h; }
		}

		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.RGBA32;
		byte[] pixels;

		Texture2D()
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			w = width;
			h = height;
			format = textureFormat;
			pixels = new byte[width * height * 4];
		}

		// Reads from the screen or RenderTexture.active; nothing is drawn there, so the pixels are opaque black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			for (int y = destY; y < Mathf.Min(h, destY + (int)source.height); y++)
			{
				for (int x = destX; x < Mathf.Min(w, destX + (int)source.width); x++)
				{
					int i = (y * w + x) * 4;
					pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
					pixels[i + 3] = 255;
				}
			}
		}

		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
		{
		}

		public byte[] EncodeToPNG()
		{
			using (Image<Rgba32> image = Image.LoadPixelData<Rgba32>(pixels, w, h))
			using (MemoryStream stream = new MemoryStream())
			{
				image.SaveAsPng(stream);
				return stream.ToArray();
			}
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;

		RenderTexture()
		{
		}

		public RenderTexture(int width, int height, int depth)
		{
			w = width;
			h = height;
			this.depth = depth;
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		Sprite()
		{
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
		}
	}
}
