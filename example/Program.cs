// The start: builds the named scene and steps frames on scripted keys, printing a status line at
// each scene load and every 60 frames, and what a player would hear and see.
// Keys file (or standard input): lines "N key key ..." hold those Unity key names for N frames
// ("N" alone: no keys; a space inside a name is written "_", as left_shift); "click X Y" clicks
// the left mouse button at a screen point, Y counted from the top.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.Error.WriteLine("usage: example <scene: 1_title | 2_play | 3_ed | cat> [keys-file]");
			return 2;
		}
		TextReader keys = args.Length > 1 ? File.OpenText(args[1]) : Console.In;
		Scenes.Boot(Path.Combine(Path.GetTempPath(), "udgame-run"));
		Dictionary<string, int> seen = new Dictionary<string, int>();
		Host.Said += what =>
		{
			if (what.StartsWith("load ") || what.StartsWith("error "))
			{
				Console.WriteLine("[frame " + Host.frame + "] " + what);
				return;
			}
			seen[what] = seen.TryGetValue(what, out int n) ? n + 1 : 1;
		};
		Host.Load(args[0]);
		Status(seen);
		string line;
		while ((line = keys.ReadLine()) != null)
		{
			string[] part = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (part.Length == 0 || part[0].StartsWith("#")) { continue; }
			if (part[0] == "click")
			{
				Input.mousePosition = new Vector3(float.Parse(part[1]), Screen.height - float.Parse(part[2]), 0);
				Frame(seen, "mouse 0");
				continue;
			}
			string[] held = part.Skip(1).Select(k => k.Replace('_', ' ')).ToArray();
			for (int i = int.Parse(part[0]); i > 0; i--) { Frame(seen, held); }
		}
		Status(seen);
		return 0;
	}

	static void Frame(Dictionary<string, int> seen, params string[] held)
	{
		int scenes = Host.Loaded.Count;
		string first = Host.Loaded.FirstOrDefault();
		Host.Step(held);
		if (Host.frame % 60 == 0 || scenes != Host.Loaded.Count || first != Host.Loaded.FirstOrDefault()) { Status(seen); }
	}

	static int Count(Type t) { return UnityEngine.Object.FindObjectsOfType(t).Length; }

	static void Status(Dictionary<string, int> seen)
	{
		ud_god god = GameObject.Find("god")?.GetComponent<ud_god>();
		de_hero hero = UnityEngine.Object.FindObjectsOfType(typeof(de_hero)).FirstOrDefault() as de_hero;
		cat_moshhero cat = UnityEngine.Object.FindObjectsOfType(typeof(cat_moshhero)).FirstOrDefault() as cat_moshhero;
		ud_pausemenu menu = UnityEngine.Object.FindObjectsOfType(typeof(ud_pausemenu)).FirstOrDefault() as ud_pausemenu;
		string section = hero != null ? hero.sct.ToString() : cat != null ? cat.sct.ToString() : "-";
		Console.WriteLine("[frame " + Host.frame + "] " + string.Join("+", Host.Loaded)
			+ " | hero " + section
			+ " | life " + (god != null ? god.firstlife.ToString() : "-")
			+ " | score " + (god != null ? god.imascore.ToString() : "-")
			+ " | high " + (god != null ? god.takaiscore.ToString() : "-")
			+ " | enemies " + (Count(typeof(ds_enemy)) + Count(typeof(cat_moshenemy)))
			+ " | bullets " + (Count(typeof(ds_bullet)) + Count(typeof(cat_bullet)))
			+ " | menu " + (menu != null ? menu.settingnowstate.ToString() : "-")
			+ (cat != null ? " | enemy life " + string.Join(",", UnityEngine.Object.FindObjectsOfType(typeof(cat_moshenemy)).Select(e => ((cat_moshenemy)e).life)) : ""));
		if (seen.Count > 0)
		{
			Console.WriteLine("    heard/saw: " + string.Join(", ", seen.Select(p => p.Value > 1 ? p.Key + " x" + p.Value : p.Key)));
			seen.Clear();
		}
	}
}
