// The start: does Unity's part for the login screen. It builds the objects the screen's scripts name,
// runs the host loop, and takes one button a line from standard input (a public method the screen's
// buttons call, or the text of an OnGUI button), printing what the screen then shows.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
	static GameObject[] panels;
	static UILabel[] labels;
	static MonoBehaviour[] scripts;
	/// <summary>
	/// How many Host.Log entries Show has already printed, so each call prints only the new ones.
	/// </summary>
	static int logShown;

	static GameObject Panel(string name, bool active)
	{
		GameObject g = new GameObject(name);
		g.SetActive(active);
		return g;
	}

	static UILabel Label(string name) { return new GameObject(name, typeof(UILabel)).GetComponent<UILabel>(); }

	static int Main()
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", new GameServer.Server().Start());
		}
		Host.Reset();
		UnityEngine.Random.InitState(Environment.TickCount);
		// Each panel's name must equal a GameObject field of Login, since the loop below matches
		// by name; a field with no such panel is set to null.
		panels = new[] { Panel("gc", false), Panel("gc_regi_q", false), Panel("gc_choose_side", false), Panel("gc_welcome", false),
			Panel("gc_login", false), Panel("ask", false), Panel("nam", false), Panel("nam2", false), Panel("noline", false), Panel("regi", false) };
		// Every UILabel field of Login needs a label of the same name here, since First throws
		// when none matches.
		labels = new[] { "pingtest", "nameo", "debug", "debug3", "debug4", "debug5" }.Select(Label).ToArray();

		GameObject screen = new GameObject("Login");
		// The screen stays inactive until every field is wired, so the scripts' Awake and OnEnable
		// see the finished wiring.
		screen.SetActive(false);
		Login login = screen.AddComponent<Login>();
		Register register = screen.AddComponent<Register>();
		LoginCntr cntr = screen.AddComponent<LoginCntr>();
		MenuGUI menu = screen.AddComponent<MenuGUI>();
		login.LocalDB = screen.AddComponent<UserDB>();
		login.Reg = register;
		register.Log = login;
		register.LocalDB = login.LocalDB;
		foreach (FieldInfo f in typeof(Login).GetFields().Where(f => f.FieldType == typeof(GameObject)))
		{
			f.SetValue(login, panels.FirstOrDefault(p => p.name == f.Name));
		}
		foreach (FieldInfo f in typeof(Login).GetFields().Where(f => f.FieldType == typeof(UILabel)))
		{
			f.SetValue(login, labels.First(l => l.name == f.Name));
		}
		cntr.ask = login.ask;
		// regi is taken as the last panel, so the array's order matters.
		cntr.regi = panels.Last();
		scripts = new MonoBehaviour[] { login, register, cntr, menu };
		screen.SetActive(true);

		Host.Frames(5);
		Show();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "") continue;
			// A line is a button method when a script itself declares a public parameterless
			// method of that name; scripts are tried as login, register, cntr, menu, and any other
			// line is clicked as OnGUI button text.
			MonoBehaviour target = scripts.FirstOrDefault(s => s.GetType().GetMethod(line, Type.EmptyTypes) != null && s.GetType().GetMethod(line).DeclaringType == s.GetType());
			if (target != null) Host.Press(target, line);
			else Host.Click(line);
			Console.WriteLine("> " + line);
			// Up to 60 frames run after each input, stopping early once a level loads, which then
			// ends the program with 0.
			for (int i = 0; i < 60 && Application.loadedLevelName == ""; i++) Host.Frame();
			Show();
			if (Application.loadedLevelName != "")
			{
				Console.WriteLine("Level loaded: " + Application.loadedLevelName);
				return 0;
			}
		}
		return 0;
	}

	static void Show()
	{
		Console.WriteLine("panels: " + string.Join(" ", panels.Where(p => p && p.activeSelf).Select(p => p.name)));
		foreach (UILabel l in labels.Where(l => l && l.text != "")) Console.WriteLine("label " + l.name + ": " + l.text);
		foreach (GUIItem d in Host.Drawn.Where(d => !string.IsNullOrEmpty(d.Text))) Console.WriteLine("gui " + d);
		foreach (string l in Host.Log.Skip(logShown)) Console.WriteLine("log " + l);
		logShown = Host.Log.Count;
	}
}
