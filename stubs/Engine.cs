// Stand-in for Unity's engine services (Time, Input, Application, Resources, PlayerPrefs, Debug) and
// its sound and rendering components, which here draw and play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;

		public static float deltaTime { get; internal set; } = EngineHost.Step;

		public static float timeSinceLevelLoad { get; internal set; }
	}

	public enum KeyCode
	{
		Escape,
		G,
		K
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

		internal static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key)
		{
			return _keysDown.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			return _axes.TryGetValue(axisName, out float value) ? value : 0f;
		}
	}

	public static class Application
	{
		public static bool isEditor { get; internal set; }

		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name)
		{
			EngineHost.Load(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			EngineHost.Load(name, true);
		}

		public static void Quit()
		{
			EngineHost.QuitCalled = true;
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return EngineHost.Prefab(path);
		}
	}

	// Kept in memory for the process.
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue)
		{
			return _values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			_values[key] = value;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return _values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			_values[key] = value;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		internal static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public void Play()
		{
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
	}

	public class Texture2D : Object
	{
	}
}
