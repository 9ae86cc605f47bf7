/*
 * The start: does the engine's part. It builds the scenes, loads the first, runs the frames and
 * reads commands from standard input, one a line:
 *   wait S                  runs S seconds of frames
 *   tap | drag X            a touch, or a touch moved X pixels sideways
 *   click Type.Method [arg] calls the handler of the scene's object of that type, as its button
 *                           would; for a handler that takes nothing, the number presses the
 *                           arg-th object of that type, as an entry of a list (click
 *                           UISkinButton.OnSelect 3); a type without that method has its OnGUI
 *                           button of that text clicked (click DemoScript.Start)
 *   print                   the active texts, the open popups, the open screens with their active
 *                           parts and the current state
 * The saved settings are kept in PlayerPrefs.txt in the working folder.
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
		PlayerPrefs.KeepIn("PlayerPrefs.txt");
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
				if (Engine.GuiClickMissed)
				{
					Console.WriteLine("error: no button " + words[1]);
				}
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
		var targets = type == null ? new System.Collections.Generic.List<Component>() : Engine.FindAll(type);
		if (targets.Count == 0)
		{
			throw new Exception("no object of type " + name[0]);
		}
		var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == name[1]);
		var method = methods.FirstOrDefault(m => m.GetParameters().Length >= args.Length);
		int index = 1;
		if (method == null && args.Length == 1 && int.TryParse(args[0], out index))
		{
			method = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
			args = new string[0];
		}
		if (method == null)
		{
			Engine.ClickGui(name[1]);
			return;
		}
		var parameters = method.GetParameters();
		var values = parameters.Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		method.Invoke(targets[index - 1], values);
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
		if (UI.Instance != null)
		{
			var screens = Active(UI.Instance.transform).ToList();
			Console.WriteLine("screens: " + string.Join(" ", screens.Select(screen => screen.name)));
			screens.ForEach(PrintParts);
		}
		var controller = GameController.Instance;
		Console.WriteLine("state: " + (controller == null || controller.curState == null ? "none" : controller.curState.GetType().Name));
	}

	// Each active part of an open screen that holds others, with its active parts other than
	// texts: a toggle shows whether it is on, a button that can't be pressed shows so.
	static void PrintParts(Transform parent)
	{
		var parts = Active(parent).Where(part => part.GetComponent<Text>() == null).ToList();
		if (parts.Count == 0)
		{
			return;
		}
		Console.WriteLine("{0}: {1}", parent.name, string.Join(" ", parts.Select(Mark)));
		parts.ForEach(PrintParts);
	}

	static string Mark(Transform part)
	{
		var toggle = part.GetComponent<Toggle>();
		var button = part.GetComponent<Button>();
		return part.name + (toggle != null ? (toggle.isOn ? "[on]" : "[off]") : "") + (button != null && !button.interactable ? "[disabled]" : "");
	}

	static System.Collections.Generic.IEnumerable<Transform> Active(Transform parent)
	{
		return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(child => child.gameObject.activeSelf);
	}
}
