/*
 * Drives the game through its scenes the way a player would: Session.Begin starts from the startup
 * scene. Player.Press and Player.Click act on what the last frame drew, and Player.Wait advances
 * frames so scene loads and GUI state settle. Checks read Player.Drawn, the loaded level name,
 * PlayerPrefs and GlobalData. Restart rebuilds the player on the same PlayerPrefs to show that
 * choices last across runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu jobs, played through the scenes as the start builds them.
/// </summary>
public class MenuTests
{
	[Fact]
	public void MainMenuShowsItsButtons()
	{
		Session.Begin();
		Player.Wait(1);
		foreach (string text in new[] { "Campaign", "Skirmish", "Data Archives", "Help", "Exit", "Options" })
			Assert.Contains(Player.Drawn, d => d.Kind == "Button" && d.Text == text && d.Enabled);
	}

	[Theory]
	[InlineData("Campaign", "campaign_setup")]
	[InlineData("Skirmish", "config_skirmish")]
	[InlineData("Data Archives", "data_archives")]
	[InlineData("Help", "help")]
	public void MenuButtonReachesItsScreen(string button, string scene)
	{
		Session.Begin();
		Open(button);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void ExitQuits()
	{
		Session.Begin();
		Open("Exit");
		Assert.True(Player.HasQuit);
	}

	[Fact]
	public void OptionsToggleSoundAndKeepTheChoice()
	{
		Session.Begin();
		Player.Wait(1);
		Assert.True(Player.Press("Options"));
		Player.Wait(1);
		// Each toggle is clicked at the centre of its rect, and its label shows the state before
		// the click, so both start on.
		ClickOn("Toggle", "Music (on)");
		ClickOn("Toggle", "Sound Effects (on)");
		Player.Press("Options");
		Player.Wait(1);
		// After a restart both settings must be off and the Music toggle must read off, so the
		// choice was stored.
		Restart();
		Assert.False(Manager<GlobalData>.Instance.MusicOn);
		Assert.False(Manager<GlobalData>.Instance.SfxOn);
		Assert.True(Player.Press("Options"));
		Player.Wait(1);
		Assert.Contains("Toggle \"Music (off)\"", Player.Screen());
	}

	[Fact]
	public void CreditsRunThroughTheirLines()
	{
		Session.Begin();
		HashSet<string> shown = new HashSet<string>();
		// Runs 30 * 20 frames and gathers every label drawn at x 500, y 740; each line of
		// credits.txt must show up there at least once.
		for (int i = 0; i < 30 * 20; ++i)
		{
			Player.Frame();
			shown.UnionWith(Player.Drawn.Where(d => d.Kind == "Label" && d.Rect.y == 740 && d.Rect.x == 500).Select(d => d.Text));
		}
		Assert.All(Art.Lines("credits.txt"), line => Assert.Contains(line, shown));
	}

	[Fact]
	public void CampaignSetupStartsAndAsksBeforeResetting()
	{
		Session.Begin();
		Open("Campaign");
		Choose("New Campaign");
		Choose("Arcade");
		Assert.Equal(0, Manager<GlobalData>.Instance.CampaignMode);
		Assert.Equal(1, PlayerPrefs.GetInt("CampaignActive"));
		// With the campaign advanced, choosing New Campaign again must raise a ConfirmDialog
		// before starting over.
		Manager<GlobalData>.Instance.IncrementCampaign();
		Choose("New Campaign");
		Assert.NotNull(ConfirmDialog.Instance);
		Choose("Yes");
		Choose("Classic");
		Assert.Equal(1, Manager<GlobalData>.Instance.CampaignMode);
		Assert.Contains(Player.Drawn, d => d.Text == "Begin Campaign" && d.Enabled);
		// After a restart on the same PlayerPrefs the battle number must be back at 0, since Yes
		// started a fresh campaign.
		Player.Reset();
		Scenes.Register();
		Player.Start("startup");
		Assert.Equal(0, Manager<GlobalData>.Instance.CampaignBattleNo);
	}

	[Fact]
	public void ContinueReachesTheCampaign()
	{
		Session.Begin();
		Open("Campaign");
		Choose("New Campaign");
		Choose("Classic");
		Choose("Begin Campaign");
		Player.Wait(1);
		Assert.Equal("campaign", Application.loadedLevelName);
	}

	[Fact]
	public void SkirmishSetupKeepsItsChoices()
	{
		Session.Begin();
		Open("Skirmish");
		Choose("90 sec");
		Choose("Large");
		Choose("Hard");
		Choose("Next");
		Player.Wait(1);
		Assert.Equal("config_strikegroup", Application.loadedLevelName);
		Restart();
		GlobalData data = Manager<GlobalData>.Instance;
		// The choices map to indices 90 sec to TurnLengthIndex 3, Large to BattleSizeIndex 2 and
		// Hard to DifficultyIndex 2, and they must survive a restart.
		Assert.Equal(new[] { 3, 2, 2 }, new[] { data.TurnLengthIndex, data.BattleSizeIndex, data.DifficultyIndex });
	}

	[Fact]
	public void StrikeGroupDeploysThenTheComputerFillsItsSide()
	{
		Session.Begin();
		Open("Skirmish");
		Choose("Next");
		Player.Wait(1);
		// Three destroyers of 31 leave 7 of the 100 points: a fourth can't be afforded.
		for (int row = 0; row < 4; ++row)
			Player.Drag(140, 500, 330, 136 + row * 72);
		Assert.Equal(7, Remaining());
		// One destroyer is the palette entry and three are placed. The palette destroyer must be
		// grey once it is unaffordable, while the fighter stays white.
		Assert.Equal(1 + 3, Player.Drawn.Count(d => d.Text == "human_destroyer"));
		Assert.Equal(Color.gray, Player.Drawn.First(d => d.Text == "human_destroyer").Color);
		Assert.Equal(Color.white, Player.Drawn.First(d => d.Text == "human_fighter").Color);
		Choose("Ready");
		Choose("Yes");
		// The computer's side, ShipConfig[1], must be set to AI, marked ready and given ships, and
		// the level may still be the loader or already the battle.
		Player.Wait(3);
		ShipConfigInfo nautilids = Manager<GlobalData>.Instance.ShipConfig[1];
		Assert.Equal(PlayerType.AI, nautilids.PlayerType);
		Assert.True(nautilids.Ready);
		Assert.NotEmpty(nautilids.Ships);
		Assert.Contains(Application.loadedLevelName, new[] { "battlesceneloader", "battle" });
	}

	/// <summary>
	/// Waits a frame so the button is drawn, presses it, then waits two more so the next scene is
	/// loaded and drawn.
	/// </summary>
	static void Open(string button)
	{
		Player.Wait(1);
		Assert.True(Player.Press(button));
		Player.Wait(2);
	}

	static void Choose(string button)
	{
		// Passes the screen dump as the failure message, so a missing button shows what was drawn
		// instead.
		Assert.True(Player.Press(button), Player.Screen());
		Player.Wait(1);
	}

	internal static void ClickOn(string kind, string text)
	{
		Rect r = Player.Drawn.First(d => d.Kind == kind && d.Text == text).Rect;
		Player.Click(r.x + r.width / 2, r.y + r.height / 2);
	}

	static int Remaining()
	{
		// The value of Remaining is the drawn element right after its label.
		int i = Player.Drawn.FindIndex(d => d.Text == "Remaining");
		return int.Parse(Player.Drawn[i + 1].Text);
	}

	/// <summary>
	/// Starts the game again on the same PlayerPrefs file, as a second run would.
	/// </summary>
	static void Restart()
	{
		Player.Reset();
		Scenes.Register();
		Player.Start("startup");
		Player.Wait(1);
	}
}
