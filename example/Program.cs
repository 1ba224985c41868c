// The host example: plays the engine's part, starts the game and feeds it a player's input lines.
using System;
using System.IO;
using UnityEngine;
using BrivoRix.Unity3d;

public static class Program
{
	public static void Main(string[] args)
	{
		string data = AppContext.BaseDirectory;
		string save = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-save");
		Directory.CreateDirectory(save);
		Host.SetScreen(1136, 640);
		Host.SetPaths(data, save, Path.Combine(data, "Resources"));
		Scenes.Register();
		Host.LoadScene(Scenes.first);
		SdkU3d.Start();
		Host.Settle();
		string line;
		// Reading stops at end of input or once the game sets Host.quitRequested, and each echoed
		// command is followed by Host.Settle.
		while((line = Console.ReadLine()) != null && !Host.quitRequested)
		{
			Console.WriteLine("> " + line);
			if(!Command(line.Trim())) break;
			Host.Settle();
		}
	}

	static bool Command(string line)
	{
		// Splitting into at most three parts keeps text after the second space whole, so "type
		// name hello world" sets the label to "hello world"; unknown commands fall through and
		// return true.
		string[] w = line.Split(' ', 3);
		switch(w[0])
		{
		case "click":
			GameObject g = GameObject.Find(w[1]);
			if(g) Host.Click(g); else Console.WriteLine("no active object " + w[1]);
			break;
		case "type":
			Host.FindAny(w[1]).GetComponent<UILabel>().text = w.Length > 2 ? w[2] : string.Empty;
			break;
		case "tap":
			Scenes.Tap(float.Parse(w[1]), float.Parse(w[2]));
			break;
		case "key":
			// Only "back" maps to Escape; any other key name sends Menu.
			Host.PressKey(w[1] == "back" ? KeyCode.Escape : KeyCode.Menu);
			break;
		case "wait":
			Host.Run(float.Parse(w[1]));
			break;
		case "show":
			Show(Host.FindAny(w[1]).transform, "");
			break;
		case "quit":
			return false;
		}
		return true;
	}

	static void Show(Transform t, string indent)
	{
		// An inactive object is skipped together with its whole subtree, and each level down adds
		// two spaces of indent.
		if(!t.gameObject.activeSelf) return;
		UILabel label = t.GetComponent<UILabel>();
		Console.WriteLine(indent + t.name + (label ? ": " + label.text : ""));
		for(int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
	}
}
