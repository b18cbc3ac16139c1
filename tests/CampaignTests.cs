/*
 * Plays the campaign through its scenes: the briefing and journal, entering a scenario's battle,
 * the scenario rules, and the saved progress after a win, a loss and a restart. Scenario numbers
 * in the test names count from 1, while CampaignBattleNo counts from 0, so scenario 3 is index 2.
 * Battle sets the index and presses "Enter Battle", and Until keeps ending the human turns until a
 * condition holds. Kill publishes OnShipDestroyed to end a ship without any combat. Save writes
 * the human fleet that a campaign battle loads.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The campaign through its scenes: briefings and journal, entering a scenario's battle, the scenario
/// rules, and progress after a win, a loss and a restart.
/// </summary>
public class CampaignTests
{
	[Fact]
	public void NewCampaignShowsFirstBriefingAndJournal()
	{
		Session.Begin();
		Player.Load("campaign");
		Player.Wait(1);
		Assert.Contains("BRIEFING 1 : FIRST CONTACT", Player.Screen());
		// With index 2 the journal shows two finished entries, the third as the current scenario
		// and the rest as incomplete.
		Manager<GlobalData>.Instance.CampaignBattleNo = 2;
		Player.Load("campaign");
		Player.Wait(1);
		Assert.True(Player.Press("Journal"));
		string screen = Player.Screen();
		Assert.Contains("2279-04-02 : Kepra relay.", screen);
		Assert.Contains("2279-04-11 : (current scenario)", screen);
		Assert.Contains("????-??-?? : (incomplete)", screen);
	}

	[Fact]
	public void EnterBattleLoadsTheScenario()
	{
		Session.Begin();
		BattleManager battle = Battle(3);
		Assert.Equal(9, Ships(1).Count);
		Assert.Equal(4, Count(typeof(NautilidMine)));
		Assert.Equal(10, Count(typeof(Asteroid)));
		Assert.True(battle.TurnLength > 0);
		// Classic mode gives the same scenario an untimed turn, a TurnLength of 0.
		Manager<GlobalData>.Instance.CampaignMode = GlobalData.CAMPAIGN_MODE_CLASSIC;
		Assert.Equal(0, Battle(3).TurnLength);
	}

	[Fact]
	public void FleetJoinsWithinThePoints()
	{
		Session.Begin();
		Save(ShipType.HumanDestroyer, 30, ShipType.HumanDestroyer, 30, ShipType.HumanDestroyer, 30, ShipType.HumanDestroyer, 30);
		Battle(3);
		// 4 Destroyers (124) of 141 points: the first reinforcement (a Corvette) always joins, the rest would pass 141.
		Assert.Equal(new[] { ShipType.HumanCorvette, ShipType.HumanDestroyer }, Ships(0).Select(s => s.ShipType).Distinct().OrderBy(t => t));
		// Five ships: the four destroyers and the corvette.
		Assert.Equal(5, Ships(0).Count);
	}

	[Fact]
	public void LifePointsCarryOverWhereTheScenarioSaysSo()
	{
		Session.Begin();
		// One destroyer saved with 12 life points. Scenario index 2 keeps those points, while
		// index 1 gives the destroyer its full 30.
		Save(ShipType.HumanDestroyer, 12);
		Battle(2);
		Assert.Equal(12, Ships(0).Single(s => s.ShipType == ShipType.HumanDestroyer).LifePoints);
		Battle(1);
		Assert.Equal(30, Ships(0).Single(s => s.ShipType == ShipType.HumanDestroyer).LifePoints);
	}

	[Fact]
	public void WinSavesFleetAndAdvancesAcrossRestart()
	{
		Session.Begin();
		BattleManager battle = Battle(0);
		// Waits for the human turn of round 1 before killing every Nautilid ship.
		Until(() => battle.Rounds == 1 && battle.CurrentPlayerIsHuman);
		Ships(1).ForEach(Kill);
		Finish("Humans Win!");
		Assert.Contains("BRIEFING 2 : THE WRECK", Player.Screen());
		Assert.True(Manager<GlobalData>.Instance.TotalCampaignTime > 0);
		Assert.Equal(5, Prefs.Load<SavedShip[]>("HumanShips").Length);
		// Resets the player, registers the scenes and starts again from startup. Battle(-1) then
		// relies on the progress saved by the win: index 1 and a fleet of six.
		Player.Reset();
		Scenes.Register();
		Player.Start("startup");
		Battle(-1);
		Assert.Equal(1, Manager<GlobalData>.Instance.CampaignBattleNo);
		Assert.Equal(6, Ships(0).Count);
	}

	[Fact]
	public void LossReturnsToTheSameScenario()
	{
		Session.Begin();
		Battle(0);
		Ships(0).ForEach(Kill);
		Finish("Nautilids Win!");
		Assert.Contains("BRIEFING 1 : FIRST CONTACT", Player.Screen());
		Assert.Equal(0, Manager<GlobalData>.Instance.CampaignBattleNo);
	}

	[Fact]
	public void WreckLiesInScenario2()
	{
		Session.Begin();
		Battle(1);
		ShipInfo wreck = ((ShipInfo[])UnityEngine.Object.FindObjectsOfType(typeof(ShipInfo))).Single(s => s.ShipType == ShipType.HumanTransport);
		Assert.False(wreck.IsAlive);
		Assert.False(GameObject.Find("Grid").GetComponent<Grid>().IsLocationClear(35, 25));
	}

	[Fact]
	public void LosingTheTransportLosesScenarios3And7()
	{
		foreach (int scenario in new[] { 2, 6 })
		{
			Session.Begin();
			Battle(scenario);
			// Waits until the transport exists, since it may join the battle after it starts.
			Until(() => Transport() != null);
			Kill(Transport());
			Finish("Nautilids Win!");
		}
	}

	[Fact]
	public void HoldingOutWinsScenario5()
	{
		Session.Begin();
		Battle(4);
		Until(() => Player.Screen().Contains("Win!"));
		Assert.Contains("You held the sector", Player.Screen());
		Assert.Equal(5, Manager<GlobalData>.Instance.CampaignBattleNo);
	}

	[Fact]
	public void WavesArriveInScenarios8And12And14()
	{
		foreach (int scenario in new[] { 7, 11, 13 })
		{
			Session.Begin();
			BattleManager battle = Battle(scenario);
			int ships = Ships(1).Count;
			Until(() => battle.Rounds == 2 && battle.CurrentPlayerIsHuman);
			// Ships destroyed during the two rounds are added back from the casualty count. Index
			// 7, for example, must gain four ships, index 11 one and index 13 two.
			Assert.Equal(ships + (scenario == 7 ? 4 : scenario == 11 ? 1 : 2), Ships(1).Count + Casualties(battle));
		}
	}

	[Fact]
	public void NautilidsFightHarderInScenario13()
	{
		Session.Begin();
		Battle(12);
		// Reads the private AIBrain field _aggresionLevel by reflection.
		var field = typeof(AIBrain).GetField("_aggresionLevel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Assert.All(Ships(1), s => Assert.Equal(1.25f, (float)field.GetValue(s.Brain)));
	}

	[Fact]
	public void DestroyingTheHiveWinsTheCampaign()
	{
		Session.Begin();
		Battle(14);
		Kill(Ships(1).Single(s => s.ShipType == ShipType.NautilidHive));
		Finish("The Hive has been destroyed!");
		// Winning the last scenario, index 14, moves the index on to 15.
		Assert.Equal(15, Manager<GlobalData>.Instance.CampaignBattleNo);
		Assert.Contains("CAMPAIGN COMPLETE", Player.Screen());
	}

	/// <summary>
	/// From the campaign screen at that scenario (-1: where the campaign stands), Enter Battle and
	/// wait for the battle to begin.
	/// </summary>
	static BattleManager Battle(int scenario)
	{
		// -1 leaves CampaignBattleNo as it stands.
		if (scenario >= 0)
			Manager<GlobalData>.Instance.CampaignBattleNo = scenario;
		Manager<GlobalData>.Instance.TutorialDone = true;
		Player.Load("campaign");
		Player.Wait(1);
		Assert.True(Player.Press("Enter Battle"));
		// The campaign screen takes a varying time to hand over, so turns are ended until the
		// battle scene is loaded.
		Until(() => Application.loadedLevelName == "battle");
		Player.Wait(2);
		return GameObject.Find("BattleManager").GetComponent<BattleManager>();
	}

	/// <summary>
	/// Ends the human turns until the battle is over with that message, then continues to the campaign.
	/// </summary>
	static void Finish(string message)
	{
		Until(() => Player.Screen().Contains("Win!"));
		Assert.Contains(message, Player.Screen());
		// Five seconds pass before "Click to continue" is pressed.
		Player.Wait(5);
		Assert.True(Player.Press("Click to continue"));
		Until(() => Application.loadedLevelName == "campaign");
		Player.Wait(1);
	}

	static void Until(Func<bool> done)
	{
		// At most 600 presses half a second apart, about 300 seconds in all. The final assertion
		// makes a timeout fail instead of letting the test go on.
		for (int i = 0; i < 600 && !done(); i++)
		{
			Player.Press("Done");
			Player.Wait(0.5f);
		}
		Assert.True(done());
	}

	static System.Collections.Generic.List<ShipInfo> Ships(int team)
	{
		// Only ships still alive count, so killed ships and hulks are left out.
		return ((ShipInfo[])UnityEngine.Object.FindObjectsOfType(typeof(ShipInfo))).Where(s => s.Team == team && s.IsAlive).ToList();
	}

	static ShipInfo Transport()
	{
		return ((ShipInfo[])UnityEngine.Object.FindObjectsOfType(typeof(ShipInfo))).FirstOrDefault(s => s.ShipType == ShipType.HumanTransport);
	}

	static int Count(Type type)
	{
		return UnityEngine.Object.FindObjectsOfType(type).Length;
	}

	static int Casualties(BattleManager battle)
	{
		// Reads the private _casualties array; element 1 is the count for team 1, the Nautilids.
		return ((int[])typeof(BattleManager).GetField("_casualties", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(battle))[1];
	}

	static void Kill(ShipInfo ship)
	{
		ship.LifePoints = 0;
		// The event makes the battle handle the loss as if the ship had been destroyed in combat;
		// setting LifePoints to 0 alone would not be enough.
		Manager<PubSub>.Instance.Publish(GameEvent.OnShipDestroyed, new ShipDestroyedEventArgs { DeadShip = ship });
	}

	static void Save(params object[] ships)
	{
		// The arguments come as pairs of ship type and life points, so (HumanDestroyer, 12) makes
		// one SavedShip. A leftover odd argument is dropped by the integer division.
		SavedShip[] saved = new SavedShip[ships.Length / 2];
		for (int i = 0; i < saved.Length; i++)
			saved[i] = new SavedShip { ShipType = (ShipType)ships[2 * i], LifePoints = (int)ships[2 * i + 1] };
		Prefs.Save("HumanShips", saved);
	}
}
