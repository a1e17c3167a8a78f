// The start: does Unity's part. Registers the scenes in build order, loads scene 0, runs frames and feeds the
// typed commands (one a line): click NAME, tap X Y, drag X1 Y1 X2 Y2, key escape, pause on|off, wait SECONDS,
// quit. Prints each scene load, each page shown, the log lines, the IMGUI labels and the texts that change.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const float Dt = 1f / 30f;
	static string page, labels = "";
	static readonly Dictionary<Text, string> texts = new Dictionary<Text, string>();

	static void Main()
	{
		EngineHost.Logged += s => Console.WriteLine("log: " + s);
		EngineHost.SceneLoaded += s => Console.WriteLine("scene: " + s);
		Scenes.RegisterAll();
		EngineHost.SetScreen(1280, 720);
		EngineHost.LoadScene(0);
		Run(4f);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0)
				continue;
			if (a[0] == "quit")
				return;
			Console.WriteLine("> " + string.Join(" ", a));
			try { Command(a); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { Console.WriteLine("? " + e.Message); }
			Run(0.6f);
		}
		if (!EngineHost.QuitRequested)
			Run(3f);
		if (EngineHost.QuitRequested)
			Console.WriteLine("Application.Quit");
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	public static void Command(params string[] a)
	{
		switch (a[0])
		{
			case "click": Click(string.Join(" ", a, 1, a.Length - 1)); break;
			case "tap":
				Vector2 p = new Vector2(F(a[1]), F(a[2]));
				EngineHost.SetPointer(p, true); Step();
				EngineHost.SetPointer(p, false); Step();
				break;
			case "drag":
				Vector2 from = new Vector2(F(a[1]), F(a[2])), to = new Vector2(F(a[3]), F(a[4]));
				for (int i = 0; i <= 10; i++) { EngineHost.SetPointer(from + (to - from) * (i / 10f), true); Step(); }
				EngineHost.SetPointer(to, false); Step();
				break;
			case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Step(); break;
			case "pause": EngineHost.SetPaused(a[1] == "on"); break;
			case "wait": Run(F(a[1])); break;
			default: Console.WriteLine("? commands: click NAME, tap X Y, drag X1 Y1 X2 Y2, key escape, pause on|off, wait SECONDS, quit"); break;
		}
	}

	// As the event system would on a click: the active, enabled Button (or Toggle, AdvancedButton) of that name,
	// if interactable.
	static void Click(string name)
	{
		foreach (AdvancedButton ab in UnityEngine.Object.FindObjectsOfType<AdvancedButton>())
			if (ab.name == name && ab.isActiveAndEnabled)
			{
				ab.onClick.Invoke();
				return;
			}
		foreach (Selectable s in UnityEngine.Object.FindObjectsOfType<Selectable>())
		{
			if (s.name != name || !s.isActiveAndEnabled)
				continue;
			if (!s.interactable)
				Console.WriteLine(name + " is not interactable");
			else if (s is Button b)
				b.onClick.Invoke();
			else if (s is Toggle t)
				t.isOn = !t.isOn;
			else
				continue;
			return;
		}
		Console.WriteLine("no active button " + name);
	}

	public static void Run(float seconds)
	{
		for (float t = 0f; t < seconds - 1e-4f && !EngineHost.QuitRequested; t += Dt)
			Step();
	}

	// One frame, then what it changed: the page shown, the IMGUI labels and each active text.
	static void Step()
	{
		EngineHost.Frame(Dt);
		UIServerNix ui = UIServerNix.main;
		string p = ui != null ? ui._currentPage : null;
		if (p != null && p != page)
			Console.WriteLine("page: " + p);
		page = p;
		string l = string.Join(" | ", EngineHost.GuiLabels);
		if (l != labels && l.Length > 0)
			Console.WriteLine("gui: " + l);
		labels = l;
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
		{
			texts.TryGetValue(t, out string was);
			if (!t.isActiveAndEnabled || t.text == (was ?? ""))
				continue;
			Console.WriteLine("text: " + t.name + " = " + t.text);
			texts[t] = t.text;
		}
	}
}
