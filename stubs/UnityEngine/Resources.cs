// Stand-in for UnityEngine.Resources and TextAsset (engine outside code): assets read from the
// Resources folder beside the program: text and bytes from .xml/.txt/.json/.bytes files, prefabs
// from plain XML .prefab files (see PrefabReader), and for an art file (image, sound, material,
// shader) a blank placeholder named after it. Each asset is loaded once and then shared.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
		/// <summary>The file extensions of each kind of asset, in the order a load looks for them.</summary>
		static readonly (string extension, Type type)[] FILE_TYPES =
		{
			(".xml", typeof(TextAsset)), (".txt", typeof(TextAsset)), (".json", typeof(TextAsset)), (".bytes", typeof(TextAsset)),
			(".prefab", typeof(GameObject)),
			(".png", typeof(Texture2D)), (".jpg", typeof(Texture2D)), (".tga", typeof(Texture2D)), (".psd", typeof(Texture2D)),
			(".wav", typeof(AudioClip)), (".ogg", typeof(AudioClip)), (".mp3", typeof(AudioClip)),
			(".mat", typeof(Material)), (".shader", typeof(Shader))
		};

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

		/// <summary>A component type gives that component of the prefab at the path.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.Name + ":" + path;
			Object asset;
			if (loaded.TryGetValue(key, out asset) && asset)
			{
				return asset;
			}
			asset = typeof(Component).IsAssignableFrom(systemTypeInstance)
				? ComponentOf(Load(path, typeof(GameObject)), systemTypeInstance)
				: ReadAsset(path, systemTypeInstance, ReadFile);
			if (asset != null)
			{
				loaded[key] = asset;
			}
			return asset;
		}

		/// <summary>Every asset of the type in the folder and the folders below it.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(Folder, path);
			if (!Directory.Exists(folder))
			{
				return new T[0];
			}
			return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
				.Select(f => Path.ChangeExtension(Path.GetRelativePath(Folder, f), null).Replace(Path.DirectorySeparatorChar, '/'))
				.Distinct().OrderBy(p => p, StringComparer.Ordinal)
				.Select(p => Load(p, typeof(T)) as T).Where(a => a != null).ToArray();
		}

		static byte[] ReadFile(string path)
		{
			string file = Path.Combine(Folder, path);
			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}

		internal static Object ComponentOf(Object prefab, Type type)
		{
			var gameObject = prefab as GameObject;
			return gameObject != null ? gameObject.GetComponent(type) : null;
		}

		/// <summary>An asset of the type from files laid out like Resources; readFile gives null for a missing file.</summary>
		internal static Object ReadAsset(string path, Type type, Func<string, byte[]> readFile)
		{
			string name = Path.GetFileName(path);
			foreach ((string extension, Type fileType) in FILE_TYPES.Where(f => type.IsAssignableFrom(f.type)))
			{
				byte[] bytes = readFile(path + extension);
				if (bytes == null)
				{
					continue;
				}
				if (fileType == typeof(TextAsset))
				{
					return new TextAsset(name, bytes);
				}
				if (fileType == typeof(GameObject))
				{
					return PrefabReader.Read(new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'));
				}
				if (fileType == typeof(Texture2D))
				{
					return Texture2D.Placeholder(name, bytes);
				}
				if (fileType == typeof(AudioClip))
				{
					return new AudioClip(name, 0f);
				}
				return fileType == typeof(Material) ? (Object)new Material((Shader)null) { name = name } : new Shader(name);
			}
			return null;
		}

		/// <summary>Forgets a loaded asset, so that the next load reads it again.</summary>
		public static void UnloadAsset(Object assetToUnload)
		{
			if (assetToUnload is GameObject || assetToUnload is Component || assetToUnload is AssetBundle)
			{
				throw new ArgumentException("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components or AssetBundles");
			}
			foreach (string key in loaded.Where(pair => ReferenceEquals(pair.Value, assetToUnload)).Select(pair => pair.Key).ToList())
			{
				loaded.Remove(key);
			}
		}

		public static void UnloadUnusedAssets()
		{
			loaded.Clear();
		}
	}
}
