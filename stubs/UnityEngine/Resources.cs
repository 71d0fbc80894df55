// Stand-in for UnityEngine.Resources and TextAsset (engine outside code): assets read from the
// Resources folder beside the program: text and bytes from .xml/.txt/.json/.bytes files, prefabs
// from plain XML .prefab files (see PrefabReader). Each asset is loaded once and then shared.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(string name, byte[] data)
		{
			this.name = name;
			this.data = data;
		}

		public string text
		{
			get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
		}

		public byte[] bytes
		{
			get { return data; }
		}
	}

	public static class Resources
	{
		static readonly string[] TEXT_EXTENSIONS = { ".xml", ".txt", ".json", ".bytes" };
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal static string Folder
		{
			get { return Path.Combine(Application.dataPath, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.Name + ":" + path;
			Object asset;
			if (loaded.TryGetValue(key, out asset) && asset)
			{
				return asset;
			}
			asset = Read(path, systemTypeInstance);
			if (asset != null)
			{
				loaded[key] = asset;
			}
			return asset;
		}

		static Object Read(string path, Type type)
		{
			string file = Path.Combine(Folder, path);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string extension in TEXT_EXTENSIONS)
				{
					if (File.Exists(file + extension))
					{
						return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file + extension));
					}
				}
			}
			if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
			{
				return PrefabReader.Read(File.ReadAllText(file + ".prefab"));
			}
			return null;
		}

		public static void UnloadUnusedAssets()
		{
			loaded.Clear();
		}
	}
}
