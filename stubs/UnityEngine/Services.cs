// Stand-in for Unity's static services: Time, Input, Application, PlayerPrefs (in memory),
// Resources, Physics, Debug and Social.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	// A frame is 1/60 s of real time; scaled time follows timeScale.
	public static class Time
	{
		internal static double elapsed, real;
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; private set; }
		public static float time { get { return (float)elapsed; } }
		public static float realtimeSinceStartup { get { return (float)real; } }

		internal static void Advance()
		{
			deltaTime = Engine.FrameTime * timeScale;
			elapsed += deltaTime;
			real += Engine.FrameTime;
		}

		internal static void Reset()
		{
			elapsed = real = 0;
			deltaTime = 0;
			timeScale = 1;
		}
	}

	public enum KeyCode { Escape = 27 }

	// The touch stands in for mouse button 0; a press, a release and the Escape key each hold for the
	// one frame after they are set.
	public static class Input
	{
		static bool down, up, escape;
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && escape; }

		internal static void Press(float x, float y) { mousePosition = new Vector3(x, y, 0); down = true; }
		internal static void Release() { up = true; }
		internal static void Escape() { escape = true; }
		internal static void EndFrame() { down = up = escape = false; }
		internal static void Reset() { EndFrame(); mousePosition = Vector3.zero; }
	}

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		public static SystemLanguage systemLanguage { get; internal set; }
		public static int loadedLevel { get { return Engine.LevelIndex; } }
		public static string loadedLevelName { get { return Engine.LevelName; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		/// <summary>
		/// Returns nothing here, whereas Unity's LoadLevelAsync returns an AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync(int index) { Engine.RequestLoad(index); }
		public static void Quit() { Engine.RequestQuit(); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		/// <summary>
		/// Does nothing, so values last only as long as the process; Unity's Save writes them to
		/// disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path); }
	}

	public static class Physics
	{
		/// <summary>
		/// Starts at zero here, while Unity's default gravity is (0, -9.81, 0).
		/// </summary>
		public static Vector3 gravity { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
	}

	public static class Social
	{
		static ISocialPlatform active;

		// The default platform signs nobody in and reports nothing.
		public static ISocialPlatform Active { get { return active ?? (active = new Local()); } set { active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		sealed class Local : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}
}
