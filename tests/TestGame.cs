// Test helper: starts the game afresh as the host does (new persistent folder, the project's
// statics back to their initial values), runs commands and collects the engine log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TestGame
{
	public readonly List<string> Log = new List<string>();
	readonly StringWriter output = new StringWriter();
	readonly Commands commands;

	/// <summary>The static fields of the game and the stand-ins as the game starts (gesture and billing subscribers too), collections copied.</summary>
	static readonly Dictionary<FieldInfo, object> initialStatics = typeof(LanguageDictionary).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes())
		.Where(t => !t.IsGenericTypeDefinition)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => Copy(f.GetValue(null)));

	static object Copy(object value)
	{
		return value is System.Collections.ICollection && !(value is Array) ? Activator.CreateInstance(value.GetType(), value) : value;
	}

	public TestGame(bool start = true, string persistent = null)
	{
		Engine.Reset();
		foreach (var pair in initialStatics) pair.Key.SetValue(null, Copy(pair.Value));
		Application.persistentDataPath = persistent ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Debug.logger = (type, message) => Log.Add(type == LogType.Log ? message : type + ": " + message);
		commands = new Commands(output);
		Scenes.RegisterAll();
		if (start)
		{
			Engine.Start();
			Commands.Frames(1);
		}
	}

	/// <summary>A fresh game at the Landing menu.</summary>
	public static TestGame AtLanding(string persistent = null)
	{
		var game = new TestGame(persistent: persistent);
		game.Run("frames 4");
		Assert.Equal("Landing", Application.loadedLevelName);
		return game;
	}

	/// <summary>From the Landing menu into a mode's scene by its button.</summary>
	public static TestGame InMode(string button, string scene, string persistent = null)
	{
		TestGame game = AtLanding(persistent);
		game.Run("click UI Root/Landing/Intro/StartButton", "click UI Root/Landing/Selection/" + button, "frames 3");
		Assert.Equal(scene, Application.loadedLevelName);
		return game;
	}

	/// <summary>Runs host commands; returns what they printed.</summary>
	public string Run(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in lines) commands.Execute(line);
		return output.ToString();
	}

	public static GameObject Find(string path) { return Commands.Find(path); }
	public static T Get<T>(string path) { return Find(path).GetComponent<T>(); }

	public void NoErrors()
	{
		Assert.DoesNotContain(Log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}
}
