// Stand-in of the engine's Time, Input, Screen, Application, PlayerPrefs and Debug, written from their callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime, time, timeScale = 1f, fixedDeltaTime = 0.02f;
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position;
	}

	public static class Input {
		static Vector3 mouse;
		static bool button, wasDown, down, up;
		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Always zero here, so touch input never appears, unlike Unity, which reports the live
		/// touches.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		/// <summary>
		/// Only button 0 is modelled; every other button reads false.
		/// </summary>
		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
		public static void SetMouse(Vector3 screenPos) { mouse = screenPos; }
		public static void SetButton(bool isDown) { button = isDown; }
		internal static void NewFrame() {
			down = button && !wasDown;
			up = !button && wasDown;
			wasDown = button;
		}
		internal static void Reset() { mouse = Vector3.zero; button = wasDown = down = up = false; }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1024 by 768, unlike Unity, which reports the actual screen or window size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName = "";
		public static void LoadLevel(int i) { Engine.RequestLoad(i); }
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
		public static string persistentDataPath {
			get {
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".demolition-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, object> P {
			get {
				string f = FilePath;
				if (f != loadedFrom) {
					loadedFrom = f;
					prefs = new Dictionary<string, object>();
					if (File.Exists(f))
						foreach (string line in File.ReadAllLines(f)) {
							string[] p = line.Split('\t');
							if (p.Length < 3) continue;
							string k = Unescape(p[1]), v = Unescape(p[2]);
							prefs[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
								: p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
						}
				}
				return prefs;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }
		/// <summary>
		/// Rewrites the whole file on every set, whereas Unity keeps changes in memory until Save
		/// is called or the application quits.
		/// </summary>
		static void Set(string k, object v) {
			P[k] = v;
			Save();
		}
		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in P) {
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				lines.Add(t + "\t" + Escape(kv.Key) + "\t" + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string k) { return P.ContainsKey(k); }
		public static void DeleteKey(string k) { if (P.Remove(k)) Save(); }
		public static void SetString(string k, string v) { Set(k, v ?? ""); }
		public static void SetInt(string k, int v) { Set(k, v); }
		public static void SetFloat(string k, float v) { Set(k, v); }
		public static string GetString(string k) { return GetString(k, ""); }
		public static string GetString(string k, string d) { return P.TryGetValue(k, out object v) && v is string s ? s : d; }
		public static int GetInt(string k) { return GetInt(k, 0); }
		public static int GetInt(string k, int d) { return P.TryGetValue(k, out object v) && v is int i ? i : d; }
		public static float GetFloat(string k) { return GetFloat(k, 0f); }
		public static float GetFloat(string k, float d) { return P.TryGetValue(k, out object v) && v is float f ? f : d; }
	}

	public static class Debug {
		public static void Log(object m) { Engine.Print(m == null ? "Null" : m.ToString()); }
		public static void LogWarning(object m) { Engine.Print("Warning: " + m); }
		/// <summary>
		/// Does nothing, unlike Unity, where it pauses the editor.
		/// </summary>
		public static void Break() { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}
}
