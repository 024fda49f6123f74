// Stand-in for UnityEngine.Texture, Texture2D and TextureFormat (Unity 4): sizes only; PNG headers read and blank PNGs written.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Takes the size from a PNG header; false (size kept) when the data is not a PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(Signature)) return false;
			width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
			height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			return true;
		}

		/// <summary>A valid PNG of the texture's size with blank (transparent) pixels.</summary>
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(1, width), h = Math.Max(1, height);
			MemoryStream png = new MemoryStream();
			png.Write(Signature, 0, 8);
			byte[] header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, w);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), h);
			header[8] = 8;   // bits per channel
			header[9] = 6;   // RGBA
			Chunk(png, "IHDR", header);
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true)) {
				byte[] row = new byte[1 + w * 4];   // filter byte 0, then zero pixels
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] buf = new byte[12 + data.Length];
			BinaryPrimitives.WriteInt32BigEndian(buf, data.Length);
			for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
			Array.Copy(data, 0, buf, 8, data.Length);
			BinaryPrimitives.WriteUInt32BigEndian(buf.AsSpan(8 + data.Length), Crc32(buf, 4, 4 + data.Length));
			s.Write(buf, 0, buf.Length);
		}

		static uint[] crcTable;

		static uint Crc32(byte[] b, int start, int count)
		{
			if (crcTable == null) {
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++) {
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				crcTable = t;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}

	public enum TextureFormat { ARGB32 = 5 }
}
