// Stand-in for UnityEngine.Input, Touch and TouchPhase (engine outside code): keys and touches set
// by the host. A key is down for the one frame that follows the press; a touch set by the host
// holds its phase for one frame, then a Began or Moved touch stays Stationary and an Ended or
// Canceled one is lifted.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		/// <summary>Set by the engine from the finger's last position.</summary>
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static List<Touch> touches = new List<Touch>();
		static List<Touch> pendingTouches;

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		internal static void Press(KeyCode key)
		{
			pressed.Add(key);
		}

		internal static void SetTouches(Touch[] newTouches)
		{
			pendingTouches = newTouches.ToList();
		}

		internal static void BeginFrame()
		{
			down.UnionWith(pressed);
			pressed.Clear();
			if (pendingTouches != null)
			{
				for (int i = 0; i < pendingTouches.Count; i++)
				{
					Touch touch = pendingTouches[i];
					Touch last = touches.FirstOrDefault(t => t.fingerId == touch.fingerId);
					touch.deltaPosition = touches.Any(t => t.fingerId == touch.fingerId) && touch.phase != TouchPhase.Began ? touch.position - last.position : Vector2.zero;
					pendingTouches[i] = touch;
				}
				touches = pendingTouches;
				pendingTouches = null;
			}
		}

		internal static void EndFrame()
		{
			down.Clear();
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch touch = touches[i];
				touch.phase = TouchPhase.Stationary;
				touch.deltaPosition = Vector2.zero;
				touches[i] = touch;
			}
		}

		internal static void Reset()
		{
			pressed.Clear();
			down.Clear();
			touches = new List<Touch>();
			pendingTouches = null;
		}
	}
}
