// Stand-in for the game engine (Unity 4 era): scenes, resources, saved preferences, time, input,
// random numbers, the log and the system info.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		/// <summary>The desktop player unless the host sets another.</summary>
		public static RuntimePlatform platform { get; internal set; }

		static Application()
		{
			loadedLevelName = string.Empty;
			platform = RuntimePlatform.WindowsPlayer;
		}

		/// <summary>Builds the registered scene at the end of the frame; an unknown name is logged.</summary>
		public static void LoadLevel(string name) { Host.LoadLevel(name); }

		public static void LoadLevelAsync(string levelName) { Host.LoadLevel(levelName); }

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object asset;
			return Host.resources.TryGetValue(path, out asset) ? asset : null;
		}

		/// <summary>A component type finds that component on the registered object.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
				return go.GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Kept in memory; Save writes them all to one file, which the host may point elsewhere.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file = Path.Combine(Path.GetTempPath(), "PlayerPrefs.txt");

		public static int GetInt(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static string GetString(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values)
				lines.Add((pair.Value is int ? "i\t" : "s\t") + pair.Key + "\t" + pair.Value);
			File.WriteAllLines(file, lines);
		}

		internal static void Clear() { values.Clear(); }

		/// <summary>Points Save at this file and reads what an earlier run saved there.</summary>
		public static void UseFile(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path)) {
				string[] parts = line.Split('\t');
				if (parts.Length == 3)
					values[parts[1]] = parts[0] == "i" ? (object)int.Parse(parts[2]) : parts[2];
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>0 stops scaled time: waits, delays and the clock.</summary>
		public static float timeScale { get; set; }
		static Time() { timeScale = 1; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		/// <summary>True during the frame for which the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
	}

	public static class Random
	{
		internal static System.Random source = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}
}
