// The engine's part, as a console program: registers the scenes and prefabs with the engine stand-in,
// loads the named scene, and plays it from typed commands, one a line, printing what the screen shows
// after each:
//   wait S             run S seconds
//   move H V S         hold the Horizontal and Vertical axes at H and V for S seconds
//   key NAME           press that key (Escape, G, K) for one frame
//   click Type.Method  what a UI button does: call that handler on the scene's component, then one frame
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	public static int Main(string[] args)
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		string scene = args.Length > 0 ? args[0] : "Survival";
		try
		{
			Scenes.Register();
			Application.LoadLevel(scene);
			if (Application.loadedLevelName != scene)
			{
				return 1;
			}
			Console.WriteLine(Scenes.Screen());
			string line;
			while (!EngineHost.QuitCalled && (line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length > 0)
				{
					Console.WriteLine("> " + line.Trim());
					Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
					Console.WriteLine(Scenes.Screen());
				}
			}
			return 0;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e);
			return 1;
		}
	}

	private static void Run(string[] words)
	{
		switch (words[0])
		{
		case "wait":
			EngineHost.Run(float.Parse(words[1]));
			break;
		case "move":
			EngineHost.Hold("Horizontal", float.Parse(words[1]));
			EngineHost.Hold("Vertical", float.Parse(words[2]));
			EngineHost.Run(float.Parse(words[3]));
			EngineHost.Hold("Horizontal", 0f);
			EngineHost.Hold("Vertical", 0f);
			break;
		case "key":
			EngineHost.Press(Enum.Parse<KeyCode>(words[1]));
			EngineHost.Frame();
			break;
		case "click":
			string[] handler = words[1].Split('.');
			Type type = typeof(GameModel).Assembly.GetType(handler[0], true);
			Object target = Object.FindObjectOfType(type);
			if (target == null)
			{
				throw new InvalidOperationException("no " + handler[0] + " in the scene");
			}
			MethodInfo method = type.GetMethod(handler[1]);
			if (method == null)
			{
				throw new InvalidOperationException("no " + words[1] + " method");
			}
			method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			EngineHost.Frame();
			break;
		default:
			Console.WriteLine("commands: wait S | move H V S | key NAME | click Type.Method");
			break;
		}
	}
}
