/*
 * Runs the game from the console. Start resets the engine with a prefs file, registers the two
 * scene builders and loads scene 0. Main then feeds one input line at a time to Execute until
 * input ends or the engine asks to quit. Execute turns the first word into an Engine call, a
 * button press or a screen dump. Press calls a button's method and its paired second call by
 * reflection, then runs one frame. An exception from a command is printed, and the loop reads the
 * next line.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: does Unity's part. It loads the splash scene, runs the frames and takes one command a
/// line in place of the touch screen.
/// </summary>
public static class Program
{
	public const string PrefsFile = "PlayerPrefs.txt";

	public static void Main()
	{
		Start(PrefsFile);
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			// Piped input is echoed, so a transcript shows each command beside its output.
			if (Console.IsInputRedirected)
			{
				Console.WriteLine("> " + line);
			}
			try
			{
				Execute(line);
			}
			catch (Exception e)
			{
				// Reflection wraps an exception thrown by the invoked method in
				// TargetInvocationException, so the inner exception is printed to show the real
				// error.
				Console.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
			}
		}
	}

	public static void Start(string prefsFile)
	{
		Engine.Reset(prefsFile);
		Scenes.Register();
		Engine.LoadScene(0);
	}

	public static void Execute(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case "wait":
				Engine.Run(float.Parse(words[1]));
				break;
			case "tap":
				Engine.Tap();
				break;
			case "key":
				Engine.Key(Enum.Parse<KeyCode>(words[1]));
				break;
			case "mouse":
				Engine.Mouse(float.Parse(words[1]), float.Parse(words[2]));
				break;
			case "focus":
				Engine.Focus(words[1] == "on");
				break;
			case "press":
				Press(words[1], words.Skip(2).FirstOrDefault());
				break;
			case "screen":
				Screen();
				break;
			case "quit":
				Application.Quit();
				break;
			// A blank line has no words, so FirstOrDefault gives null and nothing runs.
			case null:
				break;
			default:
				Console.WriteLine("Commands: wait S | tap | press Component.Method [arg] | key Escape | mouse X Y | focus off|on | screen | quit");
				break;
		}
	}

	// The scripts that the screens' buttons call.
	static readonly string[] ButtonScripts = { "UIController", "CharacterSelection", "GiftsController", "RateUsController" };

	// What a button's OnClick does: calls a public method of one of those scripts, then the
	// button's second call that the scene holds, then a frame runs.
	static void Press(string target, string arg)
	{
		if (!ButtonScripts.Contains(target.Split('.')[0]))
		{
			Console.WriteLine("No button calls " + target);
			return;
		}
		Call(target, arg);
		if (Scenes.SecondCalls.TryGetValue(target, out var second))
		{
			var words = second.Split(' ');
			// A second call with no argument of its own reuses the button's argument. For example,
			// "press UIController.GIMenuOpen" with no argument then calls AddMainPanel with none.
			Call(words[0], words.Length > 1 ? words[1] : arg);
		}
		Engine.Frame();
	}

	static void Call(string target, string arg)
	{
		var parts = target.Split('.');
		// Picks the first component, across all objects, whose class name is the part before the
		// dot. First throws when there is none.
		var script = Engine.Objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).First(s => s.GetType().Name == parts[0]);
		// The overload is chosen by arity: a missing argument picks a parameterless method and a
		// given one picks a one-parameter method.
		var method = script.GetType().GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
		var type = method.GetParameters().FirstOrDefault()?.ParameterType;
		object value = type == null ? null
			: typeof(GameObject) == type ? Engine.Objects.First(g => g.name == arg)
			: Convert.ChangeType(arg, type);
		method.Invoke(script, value == null ? null : new[] { value });
	}

	static void Screen()
	{
		foreach (var text in Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text != "" && t.color.a > 0))
		{
			Console.WriteLine(text.name + ": " + text.text.Replace("\n", " "));
		}
		Console.WriteLine("Panels: " + string.Join(", ", Scenes.Panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
	}
}
