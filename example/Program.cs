/*
 * The start: does the engine's part. It builds the scenes, loads the first, runs the frames and
 * reads commands from standard input, one a line:
 *   wait S                  runs S seconds of frames
 *   tap | drag X            a touch, or a touch moved X pixels sideways
 *   click Type.Method [arg] calls the handler of the scene's object of that type, as its button
 *                           would; a type without that method has its OnGUI button of that text
 *                           clicked (click DemoScript.Start)
 *   print                   the active texts, the open popups and the current state
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene("Ready");
		Engine.Run(1);
		Print();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			try
			{
				Run(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	static void Run(string[] words)
	{
		switch (words[0])
		{
			case "wait":
				Engine.Run(float.Parse(words[1]));
				break;
			case "tap":
				Engine.Tap();
				break;
			case "drag":
				Engine.Drag(float.Parse(words[1]));
				break;
			case "click":
				Click(words[1].Split('.'), words.Skip(2).ToArray());
				Engine.Step(1f / 30f);
				break;
			case "print":
				Print();
				break;
			default:
				Console.WriteLine("error: unknown command " + words[0]);
				break;
		}
	}

	static void Click(string[] name, string[] args)
	{
		var type = typeof(GameInfo).Assembly.GetType(name[0]);
		var target = type == null ? null : Engine.FindAll(type).FirstOrDefault();
		if (target == null)
		{
			throw new Exception("no object of type " + name[0]);
		}
		var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => m.Name == name[1] && m.GetParameters().Length >= args.Length);
		if (method == null)
		{
			Engine.ClickGui(name[1]);
			return;
		}
		var parameters = method.GetParameters();
		var values = parameters.Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		method.Invoke(target, values);
	}

	static void Print()
	{
		foreach (var text in Engine.FindAll(typeof(Text)).Cast<Text>().Where(t => t.gameObject.activeInHierarchy && t.text.Length > 0))
		{
			Console.WriteLine("{0}: {1}", text.name, text.text);
		}
		foreach (var popup in GameInfo.Instance.popupList)
		{
			Console.WriteLine("popup: " + popup.name);
		}
		var controller = GameController.Instance;
		Console.WriteLine("state: " + (controller == null || controller.curState == null ? "none" : controller.curState.GetType().Name));
	}
}
