// Runs the game as the start joins it: the host example's scenes, scripted keys, stepped frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	/// <summary>What a player heard and saw since the last Start (sounds, anims, spawns, loads).</summary>
	public static readonly List<string> Said = new List<string>();

	static Game() { Host.Said += Said.Add; }

	/// <summary>A fresh start on the named scene, with its own data folder holding the default save.</summary>
	public static string Start(string scene)
	{
		string dir = Path.Combine(Path.GetTempPath(), "udgame-test", Guid.NewGuid().ToString("N"));
		Scenes.Boot(dir);
		Said.Clear();
		Host.Load(scene);
		return dir;
	}

	public static void Run(int frames, params string[] keys)
	{
		for (int i = 0; i < frames; i++) { Host.Step(keys); }
	}

	public static T Get<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }

	public static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	public static ud_god God { get { return Get<ud_god>("god"); } }

	/// <summary>Reads a private field of a script, for state the scripts keep to themselves.</summary>
	public static object Field(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			if (f != null) { return f.GetValue(o); }
		}
		throw new MissingFieldException(o.GetType().Name, name);
	}
}
