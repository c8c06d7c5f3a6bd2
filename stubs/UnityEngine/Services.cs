// Stand-in for Unity's static services as this project uses them: Time, Input (keys and touches),
// PlayerPrefs (kept in memory), Application, Debug, Screen, SystemInfo, GUI and WaitForSeconds.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.time; } }
		/// <summary>
		/// Every frame lasts a fixed 0.02 seconds scaled by timeScale. Unity instead measures the
		/// real length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f * Engine.timeScale; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
		public static float timeSinceLevelLoad { get { return Engine.time - Engine.levelLoadTime; } }
	}

	public enum KeyCode { Space, A, D, S, Escape, Home }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Touch[] current = new Touch[0];
		/// <summary>
		/// GetKeyDown stays true for as long as the key is in the set, the same as GetKey. Unity
		/// reports GetKeyDown only in the frame the key went down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return current; } }
	}

	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
	}

	public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Japanese, Korean, Spanish, Unknown }

	public static class Application
	{
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); } }
	}

	public static class GUI
	{
		/// <summary>True during the frame in which the host clicks the button of that title.</summary>
		public static bool Button(Rect position, string text) { return text == Engine.clickedTitle; }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
