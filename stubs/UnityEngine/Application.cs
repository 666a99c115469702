// Stand-in for the Unity engine's Application (only what the game calls).
using System;
using System.IO;

namespace UnityEngine {
	// Partial so the screenshot code can add CaptureScreenshot in its own file.
	public static partial class Application {
		// Runs as the phone build would: not in the editor, no splash screen.
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isShowingSplashScreen { get { return false; } }

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		// Only stored; the frame loop decides the pace. -1 is the engine's "platform default".
		public static int targetFrameRate { get; set; } = -1;

		// <local application data>/ShooterGame, created when first asked for.
		public static string persistentDataPath {
			get {
				string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				if (string.IsNullOrEmpty(root)) { root = AppContext.BaseDirectory; }
				string dir = Path.Combine(root, "ShooterGame");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
	}
}
