// The engine stand-in's host API (not Unity's; used only by Player/ and tests/) and its frame loop:
// it plays Unity's part for the game's scripts, running the messages, coroutines, destruction and
// scene loads in Unity's order, in simulated time so that runs repeat exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Real seconds that each frame advances.</summary>
		public const float FrameTime = 0.02f;

		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static string pendingScene;
		static AsyncOperation pendingOperation;
		static bool quitRequested;
		static float fixedTimeLeft;

		/// <summary>Every line that Debug wrote since the last Reset.</summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>Raised for each line that Debug writes.</summary>
		public static event Action<string> Logged;

		/// <summary>Raised at the end of each frame.</summary>
		public static event Action Stepped;

		public static bool HasQuit { get; private set; }

		/// <summary>The platform Application.platform reports: a Linux player unless the host sets another.</summary>
		public static RuntimePlatform Platform { get; set; }

		/// <summary>Every URL that Application.OpenURL was asked to open since the last Reset.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		#region Host API

		/// <summary>Empties the world: objects, coroutines, scenes, time, input and preferences.</summary>
		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject gameObject in objects.ToList())
			{
				gameObject.destroyed = true;
				gameObject.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			sceneBuilders.Clear();
			sceneOrder.Clear();
			Log.Clear();
			OpenedURLs.Clear();
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			pendingScene = null;
			pendingOperation = null;
			quitRequested = false;
			HasQuit = false;
			Platform = RuntimePlatform.LinuxPlayer;
			fixedTimeLeft = 0f;
			Time.Reset();
			Input.Reset();
			Application.persistentDataPath = persistentDataPath;
			Application.loadedLevelName = "";
			PlayerPrefs.Reset();
			SceneManagement.SceneManager.Reset();
			// This seeds Random with a fixed value, while Unity picks a different seed at each
			// start.
			Random.InitState(0);
		}

		/// <summary>Names a scene and the code that builds its root objects.</summary>
		public static void RegisterScene(string name, Action build)
		{
			sceneBuilders[name] = build;
			if (!sceneOrder.Contains(name))
			{
				sceneOrder.Add(name);
			}
		}

		public static void LoadFirstScene(string name)
		{
			LoadScene(name, false);
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			Input.BeginFrame();
			RunStarts();
			fixedTimeLeft += Time.deltaTime;
			while (fixedTimeLeft >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedTimeLeft -= Time.fixedDeltaTime;
				float frameDelta = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Time.deltaTime = frameDelta;
			}
			Broadcast("Update");
			RunCoroutines(false);
			Broadcast("LateUpdate");
			RunCoroutines(true);
			RunDestroys();
			RunSceneLoads();
			Input.EndFrame();
			if (Stepped != null)
			{
				Stepped();
			}
			if (quitRequested && !HasQuit)
			{
				HasQuit = true;
				Broadcast("OnApplicationQuit", null, false);
			}
		}

		/// <summary>Runs frames for the given real seconds, or until the game quits.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / FrameTime);
			for (int i = 0; i < frames && !HasQuit; i++)
			{
				Step();
			}
		}

		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		/// <summary>The touches of the next frame (see Input for how their phases then advance).</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.SetTouches(touches);
		}

		public static void Quit()
		{
			quitRequested = true;
		}

		#endregion

		#region Objects

		internal static void Register(GameObject gameObject)
		{
			objects.Add(gameObject);
		}

		internal static List<GameObject> SceneObjects()
		{
			return objects.Where(o => !o.destroyed).ToList();
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyGameObject(GameObject gameObject)
		{
			if (gameObject.destroyed)
			{
				return;
			}
			if (gameObject.activeInHierarchy)
			{
				Deactivate(gameObject);
			}
			foreach (Transform child in gameObject.transform.children.ToList())
			{
				DestroyGameObject(child.gameObject);
			}
			foreach (Component component in gameObject.components.ToList())
			{
				if (component is MonoBehaviour && ((MonoBehaviour)component).awoken)
				{
					Call(component, "OnDestroy", null);
				}
				component.destroyed = true;
			}
			gameObject.destroyed = true;
			objects.Remove(gameObject);
			if (gameObject.transform.parent != null)
			{
				gameObject.transform.parent.children.Remove(gameObject.transform);
			}
		}

		internal static void DestroyComponent(Component component)
		{
			if (component.destroyed)
			{
				return;
			}
			var behaviour = component as MonoBehaviour;
			if (behaviour != null && behaviour.awoken)
			{
				if (behaviour.enabled && component.gameObject.activeInHierarchy)
				{
					Call(component, "OnDisable", null);
				}
				StopCoroutines(behaviour);
				Call(component, "OnDestroy", null);
			}
			component.destroyed = true;
			component.gameObject.components.Remove(component);
		}

		#endregion

		#region Messages

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.FullName + ":" + name + ":" + parameterCount;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type current = type; current != null && found == null; current = current.BaseType)
			{
				found = current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethod);
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a message by name whatever its access; false if the class has none.</summary>
		internal static bool Call(Component component, string name, object argument)
		{
			MethodInfo method = argument != null ? FindMethod(component.GetType(), name, 1) : null;
			object[] arguments = method != null ? new[] { argument } : null;
			method = method ?? FindMethod(component.GetType(), name, 0);
			if (method == null)
			{
				return false;
			}
			try
			{
				// Any message that returns an IEnumerator is started as a coroutine here, while
				// Unity reports an error for Awake, Update, FixedUpdate or LateUpdate written as
				// coroutines.
				var routine = method.Invoke(component, arguments) as IEnumerator;
				if (routine != null)
				{
					((MonoBehaviour)component).StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException exception)
			{
				Debug.LogException(exception.InnerException);
			}
			return true;
		}

		static void Broadcast(string name, object argument = null, bool onlyStarted = true)
		{
			foreach (GameObject gameObject in SceneObjects())
			{
				foreach (Component component in gameObject.components.ToList())
				{
					var behaviour = component as MonoBehaviour;
					if (behaviour != null && !behaviour.destroyed && behaviour.enabled && gameObject.activeInHierarchy && (behaviour.started || !onlyStarted))
					{
						Call(behaviour, name, argument);
					}
				}
			}
		}

		static void RunStarts()
		{
			foreach (GameObject gameObject in SceneObjects())
			{
				foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					if (behaviour.awoken && !behaviour.started && !behaviour.destroyed && behaviour.enabled && gameObject.activeInHierarchy)
					{
						behaviour.started = true;
						Call(behaviour, "Start", null);
					}
				}
			}
		}

		/// <summary>Awake, then OnEnable, for a component added to an active object.</summary>
		internal static void Awaken(Component component)
		{
			var behaviour = component as MonoBehaviour;
			if (behaviour == null)
			{
				component.ObjectActivated();
				return;
			}
			if (behaviour.awoken)
			{
				return;
			}
			behaviour.awoken = true;
			Call(behaviour, "Awake", null);
			if (behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
			{
				Call(behaviour, "OnEnable", null);
			}
		}

		internal static void Activate(GameObject gameObject)
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				if (!behaviour.awoken)
				{
					Awaken(behaviour);
				}
				else if (behaviour.enabled && !behaviour.destroyed && gameObject.activeInHierarchy)
				{
					Call(behaviour, "OnEnable", null);
				}
			}
			foreach (Component component in gameObject.components.Where(c => !(c is MonoBehaviour)).ToList())
			{
				component.ObjectActivated();
			}
			foreach (Transform child in gameObject.transform.children.ToList())
			{
				if (child.gameObject.activeSelf)
				{
					Activate(child.gameObject);
				}
			}
		}

		internal static void Deactivate(GameObject gameObject)
		{
			foreach (Transform child in gameObject.transform.children.ToList())
			{
				if (child.gameObject.activeSelf)
				{
					Deactivate(child.gameObject);
				}
			}
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				StopCoroutines(behaviour);
				if (behaviour.awoken && behaviour.enabled)
				{
					Call(behaviour, "OnDisable", null);
				}
			}
			foreach (Component component in gameObject.components.Where(c => !(c is MonoBehaviour)).ToList())
			{
				component.ObjectDeactivated();
			}
		}

		internal static void EnabledChanged(Behaviour changed)
		{
			var behaviour = changed as MonoBehaviour;
			if (behaviour != null && behaviour.awoken && behaviour.gameObject.activeInHierarchy)
			{
				Call(behaviour, behaviour.enabled ? "OnEnable" : "OnDisable", null);
			}
		}

		#endregion

		#region Coroutines

		internal static void StartCoroutine(Coroutine coroutine)
		{
			coroutine.Step();
			if (!coroutine.done)
			{
				coroutines.Add(coroutine);
			}
		}

		static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in coroutines.Where(c => c.owner == owner))
			{
				coroutine.Stop();
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine coroutine in coroutines.ToList())
			{
				if (coroutine.done || !coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
				{
					coroutine.Stop();
				}
				else if (coroutine.WaitsForEndOfFrame == endOfFrame && coroutine.IsReady())
				{
					try
					{
						coroutine.Step();
					}
					catch (Exception exception)
					{
						coroutine.Stop();
						Debug.LogException(exception);
					}
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		#endregion

		#region Scenes

		internal static int SceneIndex(string name)
		{
			return sceneOrder.IndexOf(name);
		}

		internal static bool HasScene(string name)
		{
			return sceneBuilders.ContainsKey(name);
		}

		internal static void RequestScene(string name)
		{
			pendingScene = name;
		}

		internal static AsyncOperation RequestSceneAsync(string name)
		{
			pendingOperation = new AsyncOperation();
			pendingScene = name;
			return pendingOperation;
		}

		static void RunDestroys()
		{
			List<KeyValuePair<Object, float>> due = destroyQueue.Where(d => d.Value <= Time.time).ToList();
			destroyQueue.RemoveAll(due.Contains);
			foreach (KeyValuePair<Object, float> entry in due)
			{
				if (entry.Key)
				{
					entry.Key.DestroyNow();
				}
			}
		}

		static void RunSceneLoads()
		{
			if (pendingScene == null)
			{
				return;
			}
			AsyncOperation operation = pendingOperation;
			if (operation != null && (operation.progress < 0.9f || !operation.allowSceneActivation))
			{
				// Progress here climbs by a fixed 0.3 a frame to its 0.9 cap (0.3, 0.6, 0.9), and
				// the load comes on the first frame after that in which allowSceneActivation is
				// true, while in Unity progress follows the real load.
				operation.progress = Mathf.Min(0.9f, operation.progress + 0.3f);
				return;
			}
			string name = pendingScene;
			pendingScene = null;
			pendingOperation = null;
			LoadScene(name, true);
			if (operation != null)
			{
				operation.progress = 1f;
				operation.isDone = true;
			}
		}

		static void LoadScene(string name, bool notify)
		{
			Action build;
			if (!sceneBuilders.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject gameObject in SceneObjects().Where(o => o.transform.parent == null && !o.dontDestroyOnLoad))
			{
				DestroyGameObject(gameObject);
			}
			Application.loadedLevelName = name;
			// This writes a log line on each load, which Unity does not do.
			Debug.Log("Loaded scene " + name);
			build();
			if (notify)
			{
				Broadcast("OnLevelWasLoaded", SceneIndex(name), false);
			}
			SceneManager.RaiseSceneLoaded(SceneManager.GetActiveScene());
		}

		#endregion

		internal static void Write(string line)
		{
			Log.Add(line);
			if (Logged != null)
			{
				Logged(line);
			}
		}
	}
}
