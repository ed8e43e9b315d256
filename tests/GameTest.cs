using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game as the example does, on a fresh engine: PlayerPrefs empty or from the given
/// file, the game's static fields as at launch, then the splash until the menu takes input.
/// </summary>
public abstract class GameTest
{
	static readonly (FieldInfo field, object value)[] atLaunch = typeof(GameController).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsInitOnly && !f.IsLiteral)
		.Select(f => (f, f.GetValue(null))).ToArray();

	protected readonly StringWriter output = new StringWriter();
	protected static GameController game => GameController._instance;
	protected static UIController ui => UIController._instance;

	protected void Launch(string prefsFile = null)
	{
		foreach (var (field, value) in atLaunch)
		{
			field.SetValue(null, value);
		}
		Console.SetOut(output);
		Program.Start(prefsFile);
		Engine.Run(2.5f);
	}

	protected static string Prefs(params string[] lines)
	{
		var file = Path.GetTempFileName();
		File.WriteAllLines(file, lines);
		return file;
	}

	protected static void Do(params string[] commands)
	{
		foreach (var command in commands)
		{
			Program.Execute(command);
		}
	}

	protected int Count(string text) => output.ToString().Split(text).Length - 1;
	protected static GameObject Find(string name) => Engine.Objects.First(g => g.name == name);
	protected static string Text(string name) => Find(name).GetComponent<Text>().text;

	// A Dodge run whose random draws keep the plane clear of missiles for over 30 s if nobody taps.
	protected static void StartLongRun()
	{
		UnityEngine.Random.InitState(16);
		Do("tap");
	}

	// The first missile of a long run, with no more to come and the plane held still.
	protected static Missiles LoneMissile()
	{
		StartLongRun();
		var missile = NextMissile();
		game.missilesController.DurationBetweenSpawn = 1000;
		game.charController.speed = 0;
		return missile;
	}

	// The next missile that a warning launches.
	protected static Missiles NextMissile()
	{
		Func<GameObject> active = () => game.missilesController.PooledMissiles.FirstOrDefault(m => m.activeSelf);
		while (active() == null)
		{
			Engine.Frame();
		}
		return active().GetComponent<Missiles>();
	}

	// A missile flies into the plane (Dodge).
	protected static void Crash()
	{
		NextMissile().transform.position = game.charController.transform.position;
		Engine.Frame();
	}
}
