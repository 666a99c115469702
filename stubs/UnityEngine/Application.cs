// Stand-in for the Unity engine's Application (only what the game calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Application {
		// Runs as the phone build would: not in the editor, no splash screen.
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isShowingSplashScreen { get { return false; } }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Log(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }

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

		// The picture is the renderer's part: a blank placeholder PNG of the screen's size (times
		// superSize) is written where the engine would write the screenshot, relative to the working folder.
		public static void CaptureScreenshot(string filename, int superSize) {
			int w = Screen.width * Math.Max(1, superSize), h = Screen.height * Math.Max(1, superSize);
			byte[] raw = new byte[(w * 3 + 1) * h];
			MemoryStream idat = new MemoryStream();
			using (var z = new System.IO.Compression.ZLibStream(idat, System.IO.Compression.CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, w); BigEndian(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", idat.ToArray());
			Chunk(png, "IEND", new byte[0]);
			File.WriteAllBytes(filename, png.ToArray());
		}

		static void Chunk(Stream s, string type, byte[] data) {
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			byte[] c = new byte[4];
			BigEndian(c, 0, (int)Crc32(head.Skip(4).Concat(data)));
			s.Write(c, 0, 4);
		}

		// CRC-32, as PNG and the engine's name hashes use it.
		internal static uint Crc32(IEnumerable<byte> bytes) {
			uint crc = 0xffffffff;
			foreach (byte b in bytes) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			return ~crc;
		}

		static void BigEndian(byte[] b, int at, int v) {
			for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i));
		}
	}
}
