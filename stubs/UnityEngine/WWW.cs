// Stand-in for UnityEngine.WWW, AssetBundle and Caching (engine outside code): downloads from
// file:// and http(s):// URLs (HttpClient), asset bundles that are zip files laid out like the
// Resources folder, and a bundle cache kept under persistentDataPath. A coroutine that yields a
// WWW waits in its next frame until the download is over, so runs repeat exactly.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly string url;
		Task<byte[]> request;
		byte[] data;
		string failure;
		AssetBundle bundle;
		bool bundleRead;

		public WWW(string url) : this(url, Download(url))
		{
		}

		WWW(string url, Task<byte[]> request)
		{
			this.url = url;
			this.request = request;
		}

		/// <summary>
		/// The bundle from the cache when that version of the URL is there; else downloaded,
		/// checked against the CRC (unless 0), and cached.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0)
		{
			string cached = Caching.PathOf(url, version);
			if (File.Exists(cached))
			{
				return new WWW(url, Task.FromResult(File.ReadAllBytes(cached)));
			}
			return new WWW(url, Download(url).ContinueWith(download =>
			{
				byte[] bytes = download.Result;
				if (crc != 0 && Crc32.Compute(bytes) != crc)
				{
					throw new InvalidDataException("CRC Mismatch. Provided " + crc + ", calculated " + Crc32.Compute(bytes) + " from data. Will not load AssetBundle '" + url + "'");
				}
				if (AssetBundle.FromZip(url, bytes) == null)
				{
					throw new InvalidDataException("The AssetBundle '" + url + "' can't be loaded because it is not a valid AssetBundle.");
				}
				Directory.CreateDirectory(Path.GetDirectoryName(cached));
				File.WriteAllBytes(cached, bytes);
				return bytes;
			}));
		}

		static Task<byte[]> Download(string url)
		{
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile)
				{
					return Task.FromResult(File.ReadAllBytes(uri.LocalPath));
				}
				if (uri.Scheme != "http" && uri.Scheme != "https")
				{
					throw new NotSupportedException("Protocol not supported: " + uri.Scheme);
				}
				return client.GetAsync(uri).ContinueWith(response =>
				{
					HttpResponseMessage message = response.Result;
					if (!message.IsSuccessStatusCode)
					{
						throw new HttpRequestException((int)message.StatusCode + " " + message.ReasonPhrase);
					}
					return message.Content.ReadAsByteArrayAsync().Result;
				});
			}
			catch (Exception exception)
			{
				return Task.FromException<byte[]>(exception);
			}
		}

		/// <summary>Waits for the download to end and takes its result.</summary>
		void Finish()
		{
			if (request == null)
			{
				return;
			}
			try
			{
				data = request.GetAwaiter().GetResult();
			}
			catch (Exception exception)
			{
				while (exception is AggregateException && exception.InnerException != null)
				{
					exception = exception.InnerException;
				}
				failure = exception.Message;
			}
			request = null;
		}

		public override bool keepWaiting
		{
			get
			{
				Finish();
				return false;
			}
		}

		public bool isDone
		{
			get { return request == null || request.IsCompleted; }
		}

		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		/// <summary>Null when the download succeeded.</summary>
		public string error
		{
			get
			{
				Finish();
				return failure;
			}
		}

		public byte[] bytes
		{
			get
			{
				Finish();
				return data ?? new byte[0];
			}
		}

		public string text
		{
			get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
		}

		/// <summary>The bundle in the downloaded zip, read once; null when it is not one.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!bundleRead)
				{
					bundleRead = true;
					bundle = AssetBundle.FromZip(url, bytes);
				}
				return bundle;
			}
		}

		public void Dispose()
		{
			request = null;
			data = null;
		}
	}

	/// <summary>A zip laid out like the Resources folder; an asset is found by its path in the zip, or the end of it.</summary>
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		AssetBundle()
		{
		}

		internal static AssetBundle FromZip(string url, byte[] data)
		{
			try
			{
				var bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url) };
				using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.Name.Length > 0))
					{
						var content = new MemoryStream();
						using (Stream stream = entry.Open())
						{
							stream.CopyTo(content);
						}
						bundle.files[entry.FullName.Replace('\\', '/')] = content.ToArray();
					}
				}
				return bundle;
			}
			catch (InvalidDataException)
			{
				return null;
			}
		}

		byte[] ReadFile(string path)
		{
			byte[] found;
			return files.TryGetValue(path, out found) ? found
				: files.Where(f => f.Key.EndsWith("/" + path, StringComparison.OrdinalIgnoreCase)).Select(f => f.Value).FirstOrDefault();
		}

		public Object LoadAsset(string name, Type type)
		{
			string key = type.Name + ":" + name;
			Object asset;
			if (!loaded.TryGetValue(key, out asset))
			{
				asset = typeof(Component).IsAssignableFrom(type)
					? Resources.ComponentOf(LoadAsset(name, typeof(GameObject)), type)
					: Resources.ReadAsset(name, type, ReadFile);
				loaded[key] = asset;
			}
			return asset;
		}

		/// <summary>Frees the bundle; with unloadAllLoadedObjects the assets loaded from it are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in loaded.Values.Where(a => a != null))
				{
					asset.DestroyNow();
				}
			}
			loaded.Clear();
			files.Clear();
			destroyed = true;
		}
	}

	/// <summary>The asset bundle cache: one file a URL and version, under persistentDataPath.</summary>
	public static class Caching
	{
		static string Folder
		{
			get { return Path.Combine(Application.persistentDataPath, "Cache"); }
		}

		internal static string PathOf(string url, int version)
		{
			string key = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(url))).Substring(0, 16);
			return Path.Combine(Folder, key, version.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public static bool IsVersionCached(string url, int version)
		{
			return File.Exists(PathOf(url, version));
		}

		/// <summary>Deletes every cached bundle.</summary>
		public static bool CleanCache()
		{
			if (Directory.Exists(Folder))
			{
				Directory.Delete(Folder, true);
			}
			return true;
		}
	}
}
