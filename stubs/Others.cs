// Stand-ins for outside code the scripts use: TextMesh Pro's text, the analytics and ad services (they
// send and show nothing and print one line of what was asked), the PlayerPrefsX script of others, and
// the DOTween and Vectrosity namespaces, which the scripts only import.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TMPro
{
	public class TextMeshProUGUI : Behaviour
	{
		public string text;

		public Color color;
	}
}

namespace DG.Tweening
{
	internal static class Namespace
	{
	}
}

namespace Vectrosity
{
	internal static class Namespace
	{
	}
}

namespace Prime31
{
	public static class FlurryAnalytics
	{
		public static void logEvent(string eventName, bool isTimed)
		{
			Console.WriteLine("Flurry: " + eventName + (isTimed ? " (timed)" : ""));
		}

		public static void logEvent(string eventName, Dictionary<string, string> parameters)
		{
			Console.WriteLine("Flurry: " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
		}

		public static void endTimedEvent(string eventName)
		{
			Console.WriteLine("Flurry: end " + eventName);
		}
	}
}

public static class PlayerPrefsX
{
	public static bool GetBool(string name, bool defaultValue)
	{
		return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}
}

public static class AnalyticsIntegration
{
	public static void Init()
	{
		Console.WriteLine("Analytics: Init");
	}
}

public static class InterstitialIntegration
{
	public static void ShowInterstialGameOverSurvival()
	{
		Console.WriteLine("Ad: ShowInterstialGameOverSurvival (no ad shown)");
	}

	public static void ShowInterstialStartLevel()
	{
		Console.WriteLine("Ad: ShowInterstialStartLevel (no ad shown)");
	}

	public static void ShowInterstialGameOverLevels()
	{
		Console.WriteLine("Ad: ShowInterstialGameOverLevels (no ad shown)");
	}
}
