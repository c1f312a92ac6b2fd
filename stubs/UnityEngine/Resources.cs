// Stand-in for Unity's Resources: assets by path under the Resources folder beside the build.
// A data file (.xml .txt .plist .bytes) comes back as a TextAsset, a .prefab as a GameObject built from
// its description, and art placeholders (.png .ttf .wav .mat) as blank assets of the type asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
	/// <summary>
	/// Finds assets as loose files on disk, where Unity reads them from data packed into the build.
	/// Load returns the first file, in ordinal order, whose name without extension equals the
	/// path's last part and whose asset fits the type. Each result is cached by file and type.
	/// </summary>
	public static class Resources
	{
		internal static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly string[] s_Data = { ".xml", ".txt", ".plist", ".bytes" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (string file in Files(path, false))
			{
				Object asset = FromFile(file, systemTypeInstance);
				if (asset != null) return asset;
			}
			return null;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			foreach (string file in Files(path, true))
			{
				Object asset = FromFile(file, systemTypeInstance);
				if (asset != null) found.Add(asset);
			}
			return found.ToArray();
		}

		static IEnumerable<string> Files(string path, bool folder)
		{
			string root = Engine.ResourcesPath;
			if (!Directory.Exists(root)) yield break;
			string target = Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar));
			if (folder)
			{
				if (!Directory.Exists(target)) yield break;
				foreach (string f in Directory.GetFiles(target, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)) yield return f;
			}
			else
			{
				string dir = Path.GetDirectoryName(target);
				if (!Directory.Exists(dir)) yield break;
				foreach (string f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
					if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(target)) yield return f;
			}
		}

		static Object FromFile(string file, Type type)
		{
			string key = file + "|" + type.FullName;
			if (s_Cache.TryGetValue(key, out Object cached)) return cached;
			Object asset = Path.GetExtension(file).ToLowerInvariant() == ".prefab" ? Prefab(file) : FromBytes(Path.GetFileName(file), File.ReadAllBytes(file));
			if (asset == null || !type.IsInstanceOfType(asset)) return null;
			asset.name = Path.GetFileNameWithoutExtension(file);
			s_Cache[key] = asset;
			return asset;
		}

		// An asset from a file's name and contents.
		internal static Object FromBytes(string fileName, byte[] data)
		{
			string ext = Path.GetExtension(fileName).ToLowerInvariant();
			Object asset = null;
			// A .mat file's contents are never read: each one gives a fresh Diffuse material,
			// where Unity loads the material with the shader and settings the file holds.
			if (s_Data.Contains(ext)) asset = new TextAsset(System.Text.Encoding.UTF8.GetString(data));
			else if (ext == ".png") asset = BlankTexture(data);
			else if (ext == ".ttf") asset = new Font();
			else if (ext == ".wav") asset = new AudioClip();
			else if (ext == ".mat") asset = new Material(Shader.Find("Diffuse"));
			if (asset != null) asset.name = Path.GetFileNameWithoutExtension(fileName);
			return asset;
		}

		// The size comes from the PNG header; the pixels are blank.
		internal static Texture2D BlankTexture(byte[] png)
		{
			int w = 0, h = 0;
			if (png.Length >= 24)
			{
				w = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
				h = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
			}
			return new Texture2D(w, h);
		}

		// A prefab description: one component type a line, optionally followed by field=value pairs.
		static GameObject Prefab(string file)
		{
			Engine.s_BuildingTemplate = true;
			try
			{
				GameObject go = new GameObject(Path.GetFileNameWithoutExtension(file));
				foreach (string raw in File.ReadAllLines(file))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(parts[0]) ?? a.GetType("UnityEngine." + parts[0])).FirstOrDefault(x => x != null);
					if (t == null) { Debug.LogError("Resources: unknown component " + parts[0] + " in " + file); continue; }
					Component c = go.AddComponent(t);
					foreach (string assignment in parts.Skip(1))
					{
						string[] kv = assignment.Split('=');
						System.Reflection.PropertyInfo p = t.GetProperty(kv[0]);
						if (p != null) p.SetValue(c, Convert.ChangeType(kv[1], p.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
						else t.GetField(kv[0])?.SetValue(c, Convert.ChangeType(kv[1], t.GetField(kv[0]).FieldType, System.Globalization.CultureInfo.InvariantCulture));
					}
				}
				return go;
			}
			finally { Engine.s_BuildingTemplate = false; }
		}
	}
}
