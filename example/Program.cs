// The start: builds scene 0 as the host does, then reads a line a step from standard input:
// "<object> <Method> [args]" presses a button (or fires a message/animation event),
// "wait <seconds>" lets the game run. After each line it prints the scene loads and changed texts.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		World.Register();
		Host.SaveFolder = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "saves");
		SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene " + scene.buildIndex);
		Host.Start(0);
		Host.Step();
		Print();
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			try
			{
				if (words[0] == "wait") Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				else
				{
					World.Press(words[0], words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2..] : new string[0]);
					Host.Step();
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("! " + (e.InnerException ?? e).Message);
			}
			Print();
		}
		if (Host.QuitRequested) Console.WriteLine("quit");
		return 0;
	}

	static void Print()
	{
		foreach (string change in World.Changes()) Console.WriteLine(change);
	}
}
