// The host: does the engine's part for the game scripts. It registers the scenes (built in code),
// starts scene 0, runs frames and reads one typed command a line from standard input.
using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Scenes.RegisterAll();
			Engine.Start();
			var commands = new Commands(Console.Out);
			commands.Execute("frames 1");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!commands.Execute(line)) break;
			}
		}
	}
}
