// The host's part: loads scene 0, then runs one command a line (see README) and ends the session
// with OnApplicationQuit, as the device would.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Session
{
	public static void Start()
	{
		Scenes.Register();
		UnityHost.LoadLevel(0);
	}

	public static void End() { UnityHost.ApplicationQuit(); }

	/// <summary>
	/// The line is split only at its first space, so words[0] is the command and arg keeps any
	/// further spaces, as send and pref need. A blank line gives an empty command and does nothing.
	/// An unknown word starting with # is passed over silently as a comment.
	/// </summary>
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : null;
		switch (words[0])
		{
		case "": break;
		// A number is passed on as an int index and anything else as a scene name, so load 3 and
		// load Game both name the Game scene.
		case "load": UnityHost.LoadLevel(int.TryParse(arg, out int index) ? (object)index : arg); break;
		// A missing or non-numeric count throws out of Run and ends the program.
		case "frames": UnityHost.Frames(int.Parse(arg)); break;
		case "key": UnityHost.Press(Enum.Parse<KeyCode>(arg)); break;
		case "swipe": Swipe(arg); break;
		case "click": Click(arg); break;
		case "button": UnityHost.Click(arg); break;
		case "send":
			string[] message = arg.Split(' ', 3);
			UnityHost.Send(message[0], message[1], message.Length > 2 ? message[2] : null);
			break;
		case "pause":
			UnityHost.ApplicationPause(true);
			UnityHost.ApplicationFocus(false);
			break;
		case "resume":
			UnityHost.ApplicationPause(false);
			UnityHost.ApplicationFocus(true);
			break;
		case "pref":
			string[] pref = arg.Split(' ');
			// A value containing a dot is stored as a float read with invariant culture, and
			// anything else as an int. For example, pref speed 1.5 sets a float and pref coins 100
			// sets an int.
			if (pref[1].Contains('.')) PlayerPrefs.SetFloat(pref[0], float.Parse(pref[1], CultureInfo.InvariantCulture));
			else PlayerPrefs.SetInt(pref[0], int.Parse(pref[1]));
			break;
		case "show": Show(arg); break;
		default:
			if (!words[0].StartsWith("#")) Console.WriteLine("unknown command: " + line);
			break;
		}
	}

	/// <summary>A finger moves 200 pixels across the screen in two frames.</summary>
	static void Swipe(string direction)
	{
		var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		// Any direction other than up, down or left swipes right.
		Vector2 move = direction == "up" ? new Vector2(0, 200) : direction == "down" ? new Vector2(0, -200) : direction == "left" ? new Vector2(-200, 0) : new Vector2(200, 0);
		UnityHost.Touch(TouchPhase.Began, start);
		UnityHost.Touch(TouchPhase.Ended, start + move);
	}

	/// <summary>Calls the public method of the active component of that type, as an NGUI button does, then runs a frame.</summary>
	static void Click(string target)
	{
		string[] parts = target.Split('.');
		// The name is looked up in the assembly that holds Facade, so it has to be the type's full
		// name, namespace included.
		Type type = typeof(Facade).Assembly.GetType(parts[0]);
		Object component = type == null ? null : Object.FindObjectOfType(type);
		if (component == null) Console.WriteLine("no active " + parts[0]);
		else
		{
			// Only exceptions thrown inside the called method are caught and printed. A missing or
			// unknown method name lets its error escape Run.
			try { type.GetMethod(parts[1]).Invoke(component, null); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
		}
		// A frame runs even when no component was found.
		UnityHost.Frames(1);
	}

	static void Show(string name)
	{
		if (name != null)
		{
			// Unlike the listing below, a named lookup also finds inactive objects and reports
			// them with active=false.
			GameObject go = UnityHost.Objects.FirstOrDefault(o => o.name == name);
			Console.WriteLine(go == null ? name + " not found" : name + " active=" + go.activeInHierarchy + " position=" + go.transform.position);
			return;
		}
		var live = UnityHost.Objects.Where(o => o.activeInHierarchy).ToList();
		Console.WriteLine("panels: " + string.Join(", ", live.Where(o => o.GetComponent<UIPanel>() != null && o.GetComponent<UIPanel>().alpha > 0).Select(o => o.name)));
		Console.WriteLine("labels: " + string.Join(", ", live.Where(o => o.GetComponent<UILabel>() != null && o.GetComponent<UILabel>().text != "").Select(o => o.name + "=" + o.GetComponent<UILabel>().text)));
		Console.WriteLine("toggles: " + string.Join(", ", live.Where(o => o.GetComponent<UIToggle>() != null).Select(o => o.name + "=" + o.GetComponent<UIToggle>().value)));
		Console.WriteLine("prefs: " + string.Join(", ", UnityHost.Prefs.Select(p => p.Key + "=" + string.Format(CultureInfo.InvariantCulture, "{0}", p.Value))));
		GameObject runner = GameObject.FindGameObjectWithTag("Player");
		if (runner != null) Console.WriteLine("runner: " + runner.transform.position + " " + runner.GetComponent<Animator>());
	}
}
