// Stand-in for UnityEngine.Application (engine outside code): a desktop player's paths, platform
// and scene loading by name, carried out by the Engine; URLs opened and screenshots taken.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		WebGLPlayer = 17
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }

		public static string loadedLevelName { get; internal set; }

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static RuntimePlatform platform
		{
			get { return Engine.Platform; }
		}

		public static int loadedLevel
		{
			get { return Engine.SceneIndex(loadedLevelName); }
		}

		public static void LoadLevel(string name)
		{
			Engine.RequestScene(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.RequestSceneAsync(name);
		}

		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return Engine.HasScene(levelName);
		}

		public static void Quit()
		{
			Engine.Quit();
		}

		/// <summary>No browser or store is opened: the URL is logged and kept in Engine.OpenedURLs.</summary>
		public static void OpenURL(string url)
		{
			Engine.OpenedURLs.Add(url);
			Debug.Log("OpenURL " + url);
		}

		/// <summary>Writes a blank PNG of the screen's size; a bare file name goes under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}
	}
}
