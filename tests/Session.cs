using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh for a test: a new player, an empty PlayerPrefs file, a seeded Random and the
/// start's scenes, beginning with "startup" as the console does.
/// </summary>
public static class Session
{
	public static void Begin()
	{
		Player.Reset();
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", System.IO.Path.GetTempFileName());
		UnityEngine.Random.seed = 1;
		Scenes.Register();
		Player.Start("startup");
	}
}
