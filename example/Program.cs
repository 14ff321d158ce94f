// The start: does Unity's part and no more. It loads the loader scene (which loads "Runner"),
// then reads one command a line and prints what the player would see or hear after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Lean.Touch;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Printed in place of starting when an argument is unknown or its value fails to parse.
	/// </summary>
	const string Options = "options: --prefs FILE --seed N --language English|German|French|Portuguese|Spanish|Italian --gpu NAME";
	const string Usage = "commands: frames N | tap OBJECT METHOD [ARG] | swipe up|down|left|right | tilt X | release | key escape | mouse X Y | enter|stay|exit TAG | focus on|off | pause on|off | show OBJECT | quit";

	public static void Main(string[] args)
	{
		string prefs = "playerprefs.txt", gpu = "Adreno (TM) 640";
		int seed = 1;
		SystemLanguage language = SystemLanguage.English;
		// Arguments are read in flag-value pairs; a flag left without a value at the end is
		// ignored, so "--seed 5 --gpu" starts with seed 5 and the default GPU name.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			// Each case is true when the pair is accepted, and the two string options always
			// succeed. Enum.IsDefined rejects a number such as "42" that Enum.TryParse would
			// accept as a language.
			bool ok = args[i] switch
			{
				"--prefs" => (prefs = args[i + 1]) != null,
				"--seed" => int.TryParse(args[i + 1], out seed),
				"--language" => Enum.TryParse(args[i + 1], true, out language) && Enum.IsDefined(language),
				"--gpu" => (gpu = args[i + 1]) != null,
				_ => false
			};
			if (!ok) { Console.WriteLine(Options); return; }
		}
		Print(Start(prefs, seed, language, gpu));
		string line;
		// The loop stops at end of input or once a command has made the host quit; Host.Quit is
		// still called after it, and the log it leaves is printed.
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
		{
			// Each command is echoed before its output, which Print indents by two spaces.
			Console.WriteLine("> " + line);
			Print(Run(line));
		}
		Host.Quit();
		Print(Host.TakeLog());
	}

	static void Print(IEnumerable<string> lines) { foreach (var l in lines) Console.WriteLine("  " + l); }

	/// <summary>Sets the device up and loads the loader scene, as the phone starts the app.</summary>
	public static List<string> Start(string prefs, int seed, SystemLanguage language, string gpu)
	{
		// Reset comes first so nothing from an earlier start carries over. The seed, language and
		// GPU name are set before any scene is built, and scenes are registered before the loader
		// is loaded by name; two frames then run before the log is taken.
		Host.Reset();
		Host.PlayerPrefsPath = prefs;
		UnityEngine.Random.InitState(seed);
		Application.systemLanguage = language;
		SystemInfo.graphicsDeviceName = gpu;
		Scenes.Register();
		Host.LoadScene("Loader");
		Host.Step(2);
		return Compact(Host.TakeLog());
	}

	/// <summary>Runs one typed command and returns what the log caught.</summary>
	public static List<string> Run(string line)
	{
		// Repeated spaces give no empty words, so "frames  3" still reads 3.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			// An empty line has no first word and falls to the usage text.
			switch (w.Length > 0 ? w[0] : "")
			{
				case "frames": Host.Step(int.Parse(w[1])); break;
				case "tap": Tap(w[1], w[2], w.Length > 3 ? w[3] : null); break;
				// A swipe is followed by releasing button 0 and one frame.
				case "swipe": Swipe(w[1]); Host.MouseUp(0); Host.Step(); break;
				case "tilt": Input.acceleration = new Vector3(F(w[1]), 0, 0); Host.Step(); break;
				case "release": Host.MouseUp(0); Host.Step(); break;
				// Escape is the only known key; any other key word falls to default and gets the
				// usage text.
				case "key" when w[1] == "escape": Host.KeyDown(KeyCode.Escape); Host.Step(); break;
				case "mouse": Input.mousePosition = new Vector3(F(w[1]), F(w[2]), 0); Host.Step(); break;
				case "enter": Touch("OnTriggerEnter", w[1]); break;
				case "stay": Touch("OnTriggerStay", w[1]); break;
				case "exit": Touch("OnTriggerExit", w[1]); break;
				// Any word but "on" counts as off, for focus and pause alike.
				case "focus": Host.Focus(w[1] == "on"); break;
				case "pause": Host.Pause(w[1] == "on"); break;
				// Show runs no frame and leaves the log untaken, so lines logged before it come
				// out with the next command.
				case "show": return Show(w[1]);
				case "quit": Host.Quit(); break;
				default: return new List<string> { Usage };
			}
		}
		catch (Exception ex) when (ex is IndexOutOfRangeException || ex is FormatException || ex is ArgumentException)
		{
			return new List<string> { Usage };
		}
		return Compact(Host.TakeLog());
	}

	/// <summary>
	/// Invariant culture keeps "0.5" meaning one half whatever the machine's locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// The argument is tried as an int, then as a float, then kept as text: "3" sends 3, "0.5"
	/// sends 0.5f and "red" sends the string. GameObject.Find sees only active objects; when none
	/// matches, no message is sent and no frame runs.
	/// </summary>
	static void Tap(string objectName, string method, string arg)
	{
		GameObject go = GameObject.Find(objectName);
		if (go == null) { Host.Write($"no live object {objectName}"); return; }
		if (arg == null) go.SendMessage(method);
		else if (int.TryParse(arg, out int i)) go.SendMessage(method, i);
		else if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) go.SendMessage(method, f);
		else go.SendMessage(method, arg);
		Host.Step();
	}

	static void Swipe(string direction)
	{
		Vector2 delta = direction switch
		{
			"up" => new Vector2(0, 300), "down" => new Vector2(0, -300),
			"left" => new Vector2(-300, 0), "right" => new Vector2(300, 0),
			_ => throw new ArgumentException(direction)
		};
		// Each direction is a 300-unit drag along one axis.
		LeanTouch.Swipe(delta);
	}

	/// <summary>
	/// The first active object carrying PlayerTriggerScript stands for the player.
	/// </summary>
	static GameObject Runner => Host.Objects.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<PlayerTriggerScript>() != null);

	/// <summary>The collider `enter TAG` touches: the live one with that tag nearest the runner.</summary>
	public static Collider NearestZone(string tag) => Host.Objects.Where(g => g.activeInHierarchy && g.tag == tag)
		.Select(g => g.GetComponent<Collider>()).Where(c => c != null && c.enabled)
		.OrderBy(c => Vector3.Distance(c.transform.position, Runner.transform.position)).FirstOrDefault();

	/// <summary>The runner touches the nearest live collider with that tag.</summary>
	static void Touch(string message, string tag)
	{
		GameObject runner = Runner;
		// Unity sends no trigger messages to a disabled collider, as the dead runner's is.
		if (!runner.GetComponent<Collider>().enabled) { Host.Write("no contact: the runner's collider is disabled"); return; }
		// The collider itself is the message argument, as Unity passes it to trigger callbacks;
		// one frame follows.
		Collider other = NearestZone(tag);
		if (other == null) { Host.Write($"no live collider tagged {tag}"); return; }
		runner.SendMessage(message, other);
		Host.Step();
	}

	static List<string> Show(string objectName)
	{
		// Searches every object the host holds, inactive ones included, unlike Tap's
		// GameObject.Find.
		GameObject go = Host.Objects.FirstOrDefault(g => g.name == objectName);
		if (go == null) return new List<string> { $"no object {objectName}" };
		var t = go.transform;
		var lines = new List<string> { $"position {t.position} local {t.localPosition} rotation {t.eulerAngles}" };
		foreach (var mb in go.GetComponents<MonoBehaviour>())
			foreach (var f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object v = f.GetValue(mb);
				// Arrays show only their length and engine objects only their name; every other
				// value is written in invariant culture.
				string text = v is Array a ? $"[{a.Length}]" : v is UnityEngine.Object o ? o.name : Convert.ToString(v, CultureInfo.InvariantCulture);
				lines.Add($"{mb.GetType().Name}.{f.Name} = {text}");
			}
		return lines;
	}

	/// <summary>Keeps each text's last value and folds repeated lines.</summary>
	static List<string> Compact(List<string> log)
	{
		// First pass: for each "text NAME" prefix, taken up to the colon, the index of its last
		// line.
		var lastText = new Dictionary<string, int>();
		for (int i = 0; i < log.Count; i++)
			if (log[i].StartsWith("text ")) lastText[log[i].Substring(0, log[i].IndexOf(':'))] = i;
		var result = new List<string>();
		for (int i = 0; i < log.Count; i++)
		{
			// The second pass drops every earlier line of a text and folds runs of identical
			// neighbours: "beep", "beep", "text score: 1", "text score: 2" becomes "beep (x2)",
			// "text score: 2".
			if (log[i].StartsWith("text ") && lastText[log[i].Substring(0, log[i].IndexOf(':'))] != i) continue;
			int n = 1;
			// Only lines adjacent in the raw log fold; two equal lines separated by a dropped text
			// line stay apart.
			while (i + 1 < log.Count && log[i + 1] == log[i]) { i++; n++; }
			result.Add(n > 1 ? $"{log[i]} (x{n})" : log[i]);
		}
		return result;
	}
}
