using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: registers the scenes that the scripts load by name and runs "startup" in the stand-in
/// player, taking typed commands from standard input or from the file named as the argument.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Player.Start("startup");
		Player.Wait(1);
		using (TextReader commands = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
			Player.Run(commands, Console.Out);
	}
}
