// Stand-in for the Unity engine's PlayerPrefs (only what the game calls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	// Kept in memory, read from the file at first use and written only by Save().
	// File: one key a line, "i<TAB>key<TAB>123" or "f<TAB>key<TAB>0.5", with \\ \t \n \r escaped.
	public static class PlayerPrefs {
		static string filePath;
		static Dictionary<string, object> values;

		// Where the values are kept: PLAYERPREFS_PATH, else playerprefs.txt in persistentDataPath.
		// Setting it does not reread; call Reload() for that.
		public static string path {
			get {
				if (filePath == null) {
					string env = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
					filePath = !string.IsNullOrEmpty(env) ? env : Path.Combine(Application.persistentDataPath, "playerprefs.txt");
				}
				return filePath;
			}
			set { filePath = value; }
		}

		// Drops the values in memory, so the next access reads the file again.
		public static void Reload() { values = null; }

		public static int GetInt(string key, int defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value; }

		public static float GetFloat(string key, float defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static void SetFloat(string key, float value) { Values[key] = value; }

		public static void DeleteAll() { Values.Clear(); }

		public static void Save() {
			var keys = new List<string>(Values.Keys);
			keys.Sort(StringComparer.Ordinal);
			var sb = new StringBuilder();
			foreach (string key in keys) {
				object v = values[key];
				if (v is int) { sb.Append("i\t").Append(Escape(key)).Append('\t').Append(((int)v).ToString(CultureInfo.InvariantCulture)); }
				else { sb.Append("f\t").Append(Escape(key)).Append('\t').Append(((float)v).ToString("R", CultureInfo.InvariantCulture)); }
				sb.Append('\n');
			}
			string full = Path.GetFullPath(path);
			Directory.CreateDirectory(Path.GetDirectoryName(full));
			string tmp = full + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, full, true);
		}

		static Dictionary<string, object> Values {
			get {
				if (values == null) { values = Load(path); }
				return values;
			}
		}

		static Dictionary<string, object> Load(string file) {
			var d = new Dictionary<string, object>(StringComparer.Ordinal);
			if (!File.Exists(file)) { return d; }
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) { continue; }
				string key = Unescape(parts[1]);
				int i;
				float f;
				if (parts[0] == "i" && int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) { d[key] = i; }
				else if (parts[0] == "f" && float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out f)) { d[key] = f; }
			}
			return d;
		}

		static string Escape(string s) {
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s) {
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else { sb.Append(c); }
			}
			return sb.ToString();
		}
	}
}
