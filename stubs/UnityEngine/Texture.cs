// Stand-in of the Unity engine: textures that keep their pixels. PNG and JPEG decode through
// StbImageSharp and encode through StbImageWriteSharp. Rows run bottom to top, as in Unity.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32 = 5
	}

	public enum FilterMode
	{
		Bilinear = 1,
		Trilinear = 2
	}

	public class Texture : Object
	{
		internal int widthValue;
		internal int heightValue;

		public virtual int width { get { return widthValue; } set { widthValue = value; } }
		public virtual int height { get { return heightValue; } set { heightValue = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		internal Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Resize(width, height);
		}

		internal void Resize(int w, int h)
		{
			widthValue = w;
			heightValue = h;
			pixels = new Color[w * h];
		}

		public Color GetPixel(int x, int y)
		{
			// Always clamps out-of-range coordinates, while Unity clamps or repeats them according
			// to the texture's wrap mode.
			x = Mathf.Clamp(x, 0, widthValue - 1);
			y = Mathf.Clamp(y, 0, heightValue - 1);
			return pixels[y * widthValue + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= widthValue || y >= heightValue) return;
			pixels[y * widthValue + x] = color;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public void SetPixels(Color[] colors)
		{
			// Demands exactly width*height colours, whereas Unity, as the message says, also
			// accepts a larger array.
			if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, pixels, pixels.Length);
		}

		/// <summary>
		/// Empty, because pixels are read straight from the array, while Unity uploads the changes
		/// to the GPU here.
		/// </summary>
		public void Apply() { }

		/// <summary>Replaces the texture with the PNG or JPEG image in data; false when it is no image.</summary>
		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			Resize(image.Width, image.Height);
			for (int y = 0; y < image.Height; y++)
			{
				for (int x = 0; x < image.Width; x++)
				{
					int o = ((image.Height - 1 - y) * image.Width + x) * 4;
					pixels[y * image.Width + x] = new Color32(image.Data[o], image.Data[o + 1], image.Data[o + 2], image.Data[o + 3]);
				}
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			byte[] rgba = new byte[widthValue * heightValue * 4];
			for (int y = 0; y < heightValue; y++)
			{
				for (int x = 0; x < widthValue; x++)
				{
					Color32 c = pixels[y * widthValue + x];
					int o = ((heightValue - 1 - y) * widthValue + x) * 4;
					rgba[o] = c.r;
					rgba[o + 1] = c.g;
					rgba[o + 2] = c.b;
					rgba[o + 3] = c.a;
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(rgba, widthValue, heightValue, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		internal static Texture2D FromImage(byte[] bytes, string name)
		{
			Texture2D texture = new Texture2D(2, 2);
			if (!texture.LoadImage(bytes)) return null;
			texture.name = name;
			return texture;
		}
	}
}
