// Stand-in for UnityEngine.Resources and TextAsset (Unity 4): Load reads files under the host's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>
		/// The file "path.*" under Host.ResourcesPath: a TextAsset, a Texture2D (PNG) or an AudioClip (named after the
		/// file) by the type asked for, or by the extension when any Object will do; null when there is none.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Find(path);
			if (file == null) return null;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Type type = systemTypeInstance;
			if (type == typeof(Object))
				type = ext == ".png" || ext == ".jpg" ? typeof(Texture2D) : ext == ".wav" || ext == ".ogg" || ext == ".mp3" ? typeof(AudioClip) : typeof(TextAsset);
			string key = file + "|" + type.FullName;
			Object o;
			if (cache.TryGetValue(key, out o)) return o;
			if (type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(File.ReadAllBytes(file));
			else if (type.IsAssignableFrom(typeof(Texture2D))) {
				Texture2D t = new Texture2D(0, 0, TextureFormat.ARGB32, false);
				if (!t.LoadImage(File.ReadAllBytes(file))) return null;
				o = t;
			} else if (type.IsAssignableFrom(typeof(AudioClip))) o = new AudioClip();
			else return null;
			o.name = Path.GetFileNameWithoutExtension(file);
			cache[key] = o;
			return o;
		}

		static string Find(string path)
		{
			string full = Path.Combine(Host.ResourcesPath, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir, name + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string f in files)
				if (Path.GetFileNameWithoutExtension(f) == name) return f;
			return null;
		}

		internal static void ClearCache() { cache.Clear(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] mBytes;

		internal TextAsset(byte[] bytes) { mBytes = bytes; }

		public byte[] bytes { get { return mBytes; } }

		public string text {
			get {
				string s = Encoding.UTF8.GetString(mBytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
	}
}
