// Runs the program as the host example does, from a fresh start, and keeps what it prints.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static StringWriter output;

	/// <summary>A new start: the engine, the stand-ins and the game's statics forgotten, scene 0 loaded.</summary>
	public static void Start(params string[] lines) { Start((Action)null, lines); }

	/// <summary>A new start where before makes its objects once the engine is new, before scene 0 loads.</summary>
	public static void Start(Action before, params string[] lines)
	{
		UnityHost.Reset();
		foreach (Type t in typeof(Facade).Assembly.GetTypes())
			if (!t.IsDefined(typeof(CompilerGeneratedAttribute)))
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly && f.FieldType != typeof(System.Collections.Generic.Dictionary<string, string>))
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		Console.SetOut(output = new StringWriter());
		if (before != null) before();
		Session.Start();
		Run(lines);
	}

	/// <summary>Runs host commands; returns what they printed.</summary>
	public static string Run(params string[] lines)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string line in lines) Session.Run(line);
		return output.ToString().Substring(from);
	}

	public static string Output { get { return output.ToString(); } }

	/// <summary>From the splash to a run of the given number of frames.</summary>
	public static void Game(int frames = 1) { Start("frames 60", "click FR_MainMenu.OnPlayClicked", "frames " + frames); }

	public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
	public static Transform Runner { get { return GameObject.FindGameObjectWithTag("Player").transform; } }
	public static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o); }
	public static object Call(object o, string name) { return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null); }
}
