// Stand-in for UnityEngine.Debug (engine outside code): writes each line to the Engine's log.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild
		{
			// This is always false here, while Unity gives true in the Editor and in development
			// builds.
			get { return false; }
		}

		public static void Log(object message)
		{
			Engine.Write(Convert.ToString(message));
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			Engine.Write("Warning: " + message);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Engine.Write("Error: " + message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			Engine.Write("Exception: " + exception);
		}
	}
}
