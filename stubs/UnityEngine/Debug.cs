// Stand-in for the Unity engine's Debug (only what the game calls).
using System;

namespace UnityEngine {
	// Messages go to stderr, so they do not mix with the game's text on stdout, and to Application.logMessageReceived.
	public static class Debug {
		public static void Log(object message) { Write(message + "", "", LogType.Log); }
		public static void LogWarning(object message) { Write("Warning: " + message, "", LogType.Warning); }
		public static void LogError(object message) { Write("Error: " + message, "", LogType.Error); }
		public static void LogException(Exception exception) { Write("Exception: " + exception.Message, exception.ToString(), LogType.Exception); }

		static void Write(string message, string stackTrace, LogType type) {
			Console.Error.WriteLine(stackTrace == "" ? message : stackTrace);
			Application.Log(message, stackTrace, type);
		}
	}
}
