/*
 * Drives the data archives, help and leaderboard scenes through simulated presses, drags and
 * waits, then checks which texts and textures are drawn and which scene ends up loaded. Each test
 * begins a fresh session. Open loads the archives and presses a file's button, then waits half a
 * second so the chosen scene has loaded before its checks run. Paging uses the ">>" and "<<"
 * buttons, and paging past either end leads back to the archives. The leaderboard test reads the
 * shown scores from what is printed to the console.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The data archives, their files, the help pages and the leaderboards, as the start builds them.
/// </summary>
public class ArchiveTests
{
	static bool Shows(string text)
	{
		// Needs an exact match with one drawn item, so a part of a line does not count.
		return Player.Drawn.Exists(d => d.Text == text);
	}

	static void Open(string file)
	{
		Session.Begin();
		Player.Load("data_archives");
		Assert.True(Shows("Please select a file to open"));
		Assert.True(Player.Press(file));
		Player.Wait(0.5f);
	}

	[Fact]
	public void StoryPagesThroughAndBackToArchives()
	{
		Open("Story");
		Assert.Equal("story", Application.loadedLevelName);
		Assert.True(Shows("For three centuries it drifted on, silent, into the dark."));
		Player.Press(">>");
		Assert.True(Shows("The first contact came at the edge of the system."));
		// The first "<<" goes back to the first page, and the second, pressed on the first page,
		// leaves the story.
		Player.Press("<<");
		Player.Press("<<");
		Player.Wait(0.5f);
		Assert.Equal("data_archives", Application.loadedLevelName);
	}

	[Fact]
	public void TimelineScrollsAndGoesBack()
	{
		Open("Timeline");
		Assert.True(Shows("1980 - Deep space probe passes the outer planets."));
		Assert.False(Shows("2279 - Present day: the Fleet moves against the Hive."));
		// Dragging from y 160 down to 500 scrolls the list, so the first entry drops out of the
		// drawn items and the last one comes into them.
		Player.Drag(950, 160, 950, 500);
		Assert.False(Shows("1980 - Deep space probe passes the outer planets."));
		Assert.True(Shows("2279 - Present day: the Fleet moves against the Hive."));
		Player.Press("<<");
		Player.Wait(0.5f);
		Assert.Equal("data_archives", Application.loadedLevelName);
	}

	[Fact]
	public void ShipsPageToTheLastAndLeave()
	{
		Open("Alliance Ships");
		Assert.True(Shows("CLASS : FIGHTER"));
		// Three presses go from the first ship page to the fourth; the next ">>", on the last
		// page, leaves to the archives.
		for (int i = 0; i < 3; i++)
			Player.Press(">>");
		Assert.True(Shows("CLASS : DESTROYER"));
		Player.Press(">>");
		Player.Wait(0.5f);
		Assert.Equal("data_archives", Application.loadedLevelName);
	}

	[Fact]
	public void NautilidIntelShowsAndGoesHome()
	{
		Open("Nautilid Intel");
		Assert.True(Shows("HIVE - the mother ship. Destroy it and the swarm falls."));
		// "Home" leads to the main menu, not back to the archives.
		Player.Press("Home");
		Player.Wait(0.5f);
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void HelpFlipsBetweenItsPages()
	{
		Session.Begin();
		Player.Load("help");
		// The help pages are drawn as textures, so this matches on the texture's name, not on
		// text.
		Assert.Contains(Player.Drawn, d => d.Kind == "Texture" && d.Text == "help_how_to_play");
		Assert.True(Player.Press("Combat"));
		Assert.Contains(Player.Drawn, d => d.Kind == "Texture" && d.Text == "help_combat");
		Assert.True(Player.Press("How to Play"));
		Assert.True(Shows("Combat"));
	}

	[Fact]
	public void LeaderboardsShowTheServiceLists()
	{
		Session.Begin();
		Player.Wait(1f);
		Manager<GameCenter>.Instance.IncScore("SkirmishWinsEasy");
		Player.Load("leaderboards");
		Player.Wait(1f);
		StringWriter shown = new StringWriter();
		TextWriter console = Console.Out;
		// The leaderboard list is only printed, so console output goes to a writer while the
		// button is pressed.
		Console.SetOut(shown);
		Assert.True(Player.Press("Show Leaderboards"));
		Player.Wait(0.5f);
		// Console.Out is restored before the assertion, so later output does not go into the
		// writer.
		Console.SetOut(console);
		Assert.Contains("Leaderboard SkirmishWinsEasy: 1", shown.ToString());
	}
}
