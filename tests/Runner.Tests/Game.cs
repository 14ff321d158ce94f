using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Starts the game as the example does, each time as a fresh app start, and drives it
/// with the example's own typed commands.</summary>
static class Game
{
	static Dictionary<FieldInfo, object> _initialStatics;

	/// <summary>A fresh start: the game's static fields as a new process has them, a new
	/// PlayerPrefs file unless one is given (to test a restart), a fixed seed.</summary>
	public static List<string> Start(string prefs = null, SystemLanguage language = SystemLanguage.English, string gpu = "Adreno (TM) 640", int seed = 1)
	{
		var statics = typeof(UIController).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<"));
		if (_initialStatics == null) _initialStatics = statics.ToDictionary(f => f, f => f.GetValue(null));
		else foreach (var p in _initialStatics) p.Key.SetValue(null, p.Value);
		return Program.Start(prefs ?? NewPrefs(), seed, language, gpu);
	}

	public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "runner-" + Guid.NewGuid().ToString("N") + ".txt");

	/// <summary>Runs the typed commands and returns all the output lines.</summary>
	public static List<string> Run(params string[] commands) => commands.SelectMany(Program.Run).ToList();

	/// <summary>Lays track ahead, piece by piece as the runner would, until something tagged so is on it.</summary>
	public static void LayTrackUntil(string tag)
	{
		for (int i = 0; i < 80 && Program.NearestZone(tag) == null; i++) Run("enter Despawn", "enter SpawnForward", "frames 6");
		Assert.True(Program.NearestZone(tag) != null, "no " + tag + " on the track");
	}

	public static T Get<T>() where T : class => Host.Objects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
}
