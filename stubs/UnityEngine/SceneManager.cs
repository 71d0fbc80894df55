// Stand-in for UnityEngine.SceneManagement (engine outside code): the active scene and the
// sceneLoaded event, raised by the Engine after each load.
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene()
		{
			return new Scene { name = Application.loadedLevelName, buildIndex = Application.loadedLevel };
		}

		internal static void RaiseSceneLoaded(Scene scene)
		{
			if (sceneLoaded != null)
			{
				sceneLoaded(scene, LoadSceneMode.Single);
			}
		}

		internal static void Reset()
		{
			sceneLoaded = null;
		}
	}
}
