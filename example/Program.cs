// The start: builds the named scene and steps frames on scripted keys, printing a status line at
// each scene load and every 60 frames, and what a player would hear and see.
// Keys file (or standard input): lines "N key key ..." hold those Unity key names for N frames
// ("N" alone: no keys; a space inside a name is written "_", as left_shift), and a token
// "axis=value" holds that axis (a pad stick, the mouse) at that value for them; "click X Y" clicks
// the left mouse button at a screen point, Y counted from the top. Arguments "name=value" after
// the keys file set public fields of the first scene's god before its first frame, as its
// inspector does in Unity (nowdebug, gametype, nannidotype ...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.Error.WriteLine("usage: example <scene: 1_title | 2_play | 3_ed | cat> [keys-file] [name=value ...]");
			return 2;
		}
		string file = args.Skip(1).FirstOrDefault(a => !a.Contains('='));
		TextReader keys = file != null ? File.OpenText(file) : Console.In;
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
		ud_god god = GameObject.Find("god")?.GetComponent<ud_god>();
		foreach (string[] set in args.Skip(1).Where(a => a.Contains('=')).Select(a => a.Split('=', 2)))
		{
			FieldInfo f = typeof(ud_god).GetField(set[0]);
			if (god == null || f == null)
			{
				Console.Error.WriteLine("the god has no public field " + set[0]);
				return 2;
			}
			f.SetValue(god, Convert.ChangeType(set[1], f.FieldType, CultureInfo.InvariantCulture));
		}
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
			string[] held = part.Skip(1).Where(k => !k.Contains('=')).Select(k => k.Replace('_', ' ')).ToArray();
			// An axis is held under its name as written and with "_" read as a space, since the
			// scripts read both kinds (Horizontal_joy, Mouse X).
			string[][] axes = part.Skip(1).Where(k => k.Contains('=')).Select(k => k.Split('=')).ToArray();
			foreach (string[] a in axes) { Input.axes[a[0]] = Input.axes[a[0].Replace('_', ' ')] = float.Parse(a[1], CultureInfo.InvariantCulture); }
			for (int i = int.Parse(part[0]); i > 0; i--) { Frame(seen, held); }
			foreach (string[] a in axes) { Input.axes.Remove(a[0]); Input.axes.Remove(a[0].Replace('_', ' ')); }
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

	static IEnumerable<T> All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>(); }

	/// <summary>What the screen shows: each active digit display's number, read back from the digit
	/// sprites it shows (hidden leading digits left out), and each active label's text.</summary>
	static string Shown()
	{
		IEnumerable<string> digits = All<ds_suuji>().Select(d => d.name + "="
			+ string.Concat(d.sprren.Reverse().Where(r => r.enabled && r.sprite != null).Select(r => Array.IndexOf(d.suuji_gazou, r.sprite))));
		IEnumerable<string> labels = All<TextMesh>().Where(t => t.text != string.Empty).Select(t => t.name + "=\"" + t.text + "\"");
		string shown = string.Join(" ", digits.Concat(labels));
		return shown != string.Empty ? " | screen " + shown : string.Empty;
	}

	static void Status(Dictionary<string, int> seen)
	{
		ud_god god = GameObject.Find("god")?.GetComponent<ud_god>();
		de_hero hero = All<de_hero>().FirstOrDefault();
		cat_moshhero cat = All<cat_moshhero>().FirstOrDefault();
		ud_pausemenu menu = All<ud_pausemenu>().FirstOrDefault();
		string section = hero != null ? hero.sct + " at " + hero.transform.position + " view " + hero.pos_tr[1].rotation.eulerAngles
			: cat != null ? cat.sct.ToString() : "-";
		Console.WriteLine("[frame " + Host.frame + "] " + string.Join("+", Host.Loaded)
			+ " | hero " + section
			+ " | life " + (god != null ? god.firstlife.ToString() : "-")
			+ " | score " + (god != null ? god.imascore.ToString() : "-")
			+ " | high " + (god != null ? god.takaiscore.ToString() : "-")
			+ " | enemies " + (All<ds_enemy>().Count() + All<cat_moshenemy>().Count())
			+ " | bullets " + (All<ds_bullet>().Count() + All<cat_bullet>().Count())
			+ " | menu " + (menu != null ? menu.settingnowstate.ToString() : "-")
			+ (cat != null ? " | enemy life " + string.Join(",", All<cat_moshenemy>().Select(e => e.life)) : "")
			+ string.Concat(All<ud_camera>().Select(c => " | camera shake " + c.shake.ToString("0.00", CultureInfo.InvariantCulture) + " at " + c.cam.localPosition))
			+ (cat != null ? " | bases " + string.Join(" ", All<ud_chara>().Cast<MonoBehaviour>().Concat(All<ud_basic>()).Select(b => b.name + " " + b.transform.position)) : "")
			+ Shown());
		if (seen.Count > 0)
		{
			Console.WriteLine("    heard/saw: " + string.Join(", ", seen.Select(p => p.Value > 1 ? p.Key + " x" + p.Value : p.Key)));
			seen.Clear();
		}
	}
}
