/*
 * Plays battles through the simulated player. Most tests place chosen ships at grid cells through
 * the strike-group data in GlobalData and load the battle scene directly; a few go through the
 * skirmish menus or a campaign scenario. Ships are found by type, and grid cells are turned into
 * GUI points through the main camera so that clicks and drags land on them. The checks look at
 * ship positions, life points, ratings, scene objects, the screen text and the log lines gathered
 * through Application.RegisterLogCallback. Waits are in seconds and have to cover the animations
 * and the computer's turns before a check.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle scene: skirmishes played through the strike-group screen or set up as it leaves them,
/// and the rules the battle rests on.
/// </summary>
public class BattleTests
{
	/// <summary>
	/// Starts a skirmish with ships at the given grid cells, hints already seen, as the strike-group
	/// screen leaves GlobalData.
	/// </summary>
	static BattleManager Battle(int players, int turnLength, params (ShipType Type, int X, int Y)[] ships)
	{
		Session.Begin();
		// GlobalData is filled in only after the startup second, just before the battle scene
		// loads and reads it.
		Player.Wait(1);
		GlobalData data = Manager<GlobalData>.Instance;
		data.NoOfPlayers = players;
		data.TurnLengthIndex = turnLength;
		data.TutorialDone = true;
		foreach ((ShipType type, int x, int y) in ships)
		{
			// Relies on the ShipType order: every type from NautilidFighter on counts as a
			// Nautilid ship.
			bool nautilid = type >= ShipType.NautilidFighter;
			// ShipConfig 0 holds the humans and 1 the Nautilids, with positions counted from that
			// side's corner of the deployment area. A human fighter at cell 20,30 is stored as
			// 8,8, and a Nautilid fighter at 50,30 as 14,8.
			data.ShipConfig[nautilid ? 1 : 0].Ships.Add(new ConfigShip { Type = type, Position = new Point(x - (nautilid ? 36 : 12), y - 22) });
		}
		Player.Load("battle");
		Player.Wait(2);
		return GameObject.Find("BattleManager").GetComponent<BattleManager>();
	}

	static ShipInfo Ship(ShipType type)
	{
		// Takes the first ship of that type and throws when there is none; the tests use each type
		// at most once per side.
		return Object.FindObjectsOfType(typeof(ShipInfo)).Cast<ShipInfo>().First(s => s.ShipType == type);
	}

	/// <summary>The GUI point over the centre of grid cell x,y.</summary>
	static Vector2 Cell(float x, float y)
	{
		// Grid y runs along negative world z, so cell 20,30 has its centre at world 20.5, 0,
		// -30.5.
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x + 0.5f, 0, -(y + 0.5f)));
		// Screen y counts up from the bottom and GUI y down from the top of a 768-high screen, so
		// the value is flipped.
		return new Vector2(p.x, 768 - p.y);
	}

	static void DragShip(int x1, int y1, int x2, int y2)
	{
		Vector2 from = Cell(x1, y1), to = Cell(x2, y2);
		Player.Drag(from.x, from.y, to.x, to.y);
		// Three seconds let the ship finish its move before the caller checks the position.
		Player.Wait(3);
	}

	[Fact]
	public void SkirmishSetUpOnTheStrikeGroupScreenDeploysShipsAndAsteroids()
	{
		Session.Begin();
		Player.Wait(1);
		Player.Press("Skirmish");
		Player.Wait(2);
		Player.Press("Next");
		Player.Wait(2);
		Player.Drag(64, 244, 300, 300);
		Player.Press("Ready");
		Player.Wait(1);
		Player.Press("Yes");
		// Eight seconds cover the confirmation, the scene change and the deployment of the fleets
		// and asteroids.
		Player.Wait(8);

		Assert.Equal("battle", Application.loadedLevelName);
		Assert.Equal(new Vector3(13, 0.5f, -30), Ship(ShipType.HumanFigher).transform.position);
		Assert.Equal(24, Object.FindObjectsOfType(typeof(Asteroid)).Length);
		// This path leaves TutorialDone unset, so the first hint window opens.
		Assert.Contains("Window \"Your fleet   (Hint 1 of 5)\"", Player.Screen());

		// Each round closes a hint with "OK" and ends the human turn with "Done", without moving
		// anything. After at most 40 rounds the Nautilids have won.
		for (int i = 0; i < 40 && !Player.Screen().Contains("Win!"); i++)
		{
			Player.Press("OK");
			Player.Press("Done");
			Player.Wait(5);
		}
		Assert.Contains("Nautilids Win!", Player.Screen());
	}

	[Fact]
	public void HumanMovesAShipWithinRangeAndUndoesIt()
	{
		Battle(1, 4, (ShipType.HumanFigher, 20, 30), (ShipType.NautilidFighter, 23, 30));
		ShipInfo fighter = Ship(ShipType.HumanFigher);

		Vector2 from = Cell(20, 30), to = Cell(23, 30);
		Player.Down(from.x, from.y);
		Player.Move(to.x, to.y);
		// 9 / 2 is integer division and gives 4, so the range sprite is expected at 16, 1, -26.
		Assert.Equal(new Vector3(20 - 9 / 2, 1, -30 + 9 / 2), GameObject.Find("Sprite_Range").transform.position);
		// Cell 23,30 holds the Nautilid fighter, so the drop is refused: the fighter stays where
		// it was and the path marker and range sprite are removed.
		Player.Up();
		Player.Wait(3);
		Assert.Equal(new Point(20, 30), fighter.Position);
		Assert.Null(GameObject.Find("PathEndMarker(Clone)"));
		Assert.Null(GameObject.Find("Sprite_Range"));

		// A free cell three rows down is accepted, and "Undo" then puts the fighter back on its
		// first cell.
		DragShip(20, 30, 20, 33);
		Assert.Equal(new Point(20, 33), fighter.Position);
		Assert.True(Player.Press("Undo"));
		Player.Wait(1);
		Assert.Equal(new Point(20, 30), fighter.Position);
	}

	[Fact]
	public void SliderSharesTheShipsPowerBetweenAttackAndDefence()
	{
		Battle(1, 4, (ShipType.HumanCorvette, 20, 30), (ShipType.NautilidFighter, 50, 30));
		// Dragging the slider 140 points to the right moves power to defence; the two ratings then
		// add up to 120.
		Player.Drag(512, 60, 652, 60);

		ShipInfo corvette = Ship(ShipType.HumanCorvette);
		Assert.Equal(90, corvette.DefenceRating);
		Assert.Equal(30, corvette.AttackRating);
	}

	[Fact]
	public void MissileFiredAtATappedTargetFliesAndItsBlastFallsOff()
	{
		// The fighter is the target, the bomber lies two cells from it and the gunship five, so
		// the blast should hurt the fighter most, the bomber less and the gunship not at all.
		Battle(1, 4, (ShipType.HumanHeavyFighter, 20, 30), (ShipType.NautilidFighter, 28, 30), (ShipType.NautilidBomber, 28, 32), (ShipType.NautilidGunship, 27, 35));
		Assert.True(Player.Press("Missile"));
		Player.Wait(1);
		Vector2 target = Cell(28, 30);
		Player.Click(target.x, target.y);
		Assert.Single(Object.FindObjectsOfType(typeof(Missile)));

		Player.Press("Done");
		Player.Wait(4);
		Assert.Empty(Object.FindObjectsOfType(typeof(Missile)));
		// Once the missile has gone off, no AIOverlord may still count it as in play.
		Assert.All(Object.FindObjectsOfType(typeof(AIOverlord)).Cast<AIOverlord>(), o => Assert.Equal(0, o.missilesInPlay));
		// Damage is counted from the full life points the test assumes for each type: 8, 10 and
		// 21.
		int[] damage = { 8 - Ship(ShipType.NautilidFighter).LifePoints, 10 - Ship(ShipType.NautilidBomber).LifePoints, 21 - Ship(ShipType.NautilidGunship).LifePoints };
		Assert.True(damage[0] > damage[1] && damage[1] > 0 && damage[2] == 0, string.Join(",", damage));
	}

	[Fact]
	public void RepairsRestoreLifePointsAtTheEndOfTheRound()
	{
		Battle(1, 4, (ShipType.HumanCorvette, 20, 30), (ShipType.NautilidFighter, 60, 60));
		ShipInfo corvette = Ship(ShipType.HumanCorvette);
		corvette.LifePoints = 10;
		Player.Frame();
		Assert.True(Player.Press("Repair"));
		Assert.Contains("Repair-bots initiated", Player.Screen());

		Player.Press("Done");
		Player.Wait(15);
		// Over the 15 seconds the round ends and the repair adds two or three points to the 10.
		Assert.InRange(corvette.LifePoints, 12, 13);
	}

	[Fact]
	public void AdjacentShipsFightACombatRoundWithDamageKillsAndHulks()
	{
		// The warrior is placed far away and keeps the Nautilid side alive, so the battle goes on
		// after the fighter dies and its hulk can be checked.
		Battle(1, 4, (ShipType.HumanDestroyer, 20, 30), (ShipType.NautilidFighter, 25, 31), (ShipType.NautilidWarrior, 55, 50));
		ShipInfo krill = Ship(ShipType.NautilidFighter);
		Player.Press("Done");
		Player.Wait(4);
		Assert.Contains(" hits ", Player.Screen());

		Player.Wait(10);
		Assert.False(krill.IsAlive);
		// A dead ship stays on the grid as a hulk at the cell where it died.
		Assert.Same(krill, GameObject.Find("Grid").GetComponent<Grid>().GetHulkAt(krill.Position));
	}

	[Fact]
	public void CombatRollsEachTenOfARatingAsADie()
	{
		// 15 is a die of 1-9 and one of 1-4; 10 is a whole die, so a critical roll of 8 or more can come
		UnityEngine.Random.seed = 1;
		int[] rolls = Enumerable.Range(0, 300).Select(i => CombatResolver.RollDice(15)).ToArray();
		// For 15, the lowest roll is 1 + 1 = 2 and the highest is 9 + 4 = 13.
		Assert.Equal(new[] { 2, 13 }, new[] { rolls.Min(), rolls.Max() });
		// Each check makes a new roll of 10, so this looks for at least one critical roll among
		// 300.
		Assert.Contains(Enumerable.Range(0, 300), i => CombatResolver.RollDice(10) >= 8);
	}

	[Fact]
	public void ComputerSideMovesAttacksAndFiresMissiles()
	{
		Battle(1, 4, (ShipType.HumanFigher, 20, 30), (ShipType.HumanDestroyer, 20, 40), (ShipType.NautilidBomber, 27, 30), (ShipType.NautilidFighter, 40, 40));
		List<string> log = new List<string>();
		// Gathers every log message, so the computer's goals and the missile detonation can be
		// found after four rounds of 12 seconds.
		Application.RegisterLogCallback((text, stack, type) => log.Add(text));
		for (int i = 0; i < 4; i++)
		{
			Player.Press("Done");
			Player.Wait(12);
		}
		Assert.Contains(log, l => l.Contains("Goal : Attack"));
		Assert.Contains(log, l => l.Contains("Goal : FireMissile"));
		Assert.Contains(log, l => l == "detonating missile");
	}

	[Fact]
	public void DamagedComputerShipChoosesToHealOverAttacking()
	{
		Battle(1, 4, (ShipType.HumanFigher, 20, 30), (ShipType.NautilidFighter, 24, 30));
		Ship(ShipType.NautilidFighter).LifePoints = 1;
		List<string> log = new List<string>();
		Application.RegisterLogCallback((text, stack, type) => log.Add(text));
		Player.Press("Done");
		Player.Wait(2);
		// The exact log line is expected, the desirability value included.
		Assert.Contains("'NautilidFighter' Goal : Heal, Desirability 0.875", log);
	}

	[Fact]
	public void CameraSwoopsBackFromCombatToTheOverheadView()
	{
		Battle(1, 4, (ShipType.HumanFigher, 20, 30), (ShipType.NautilidFighter, 50, 30));
		CameraController camera = Camera.main.GetComponent<CameraController>();
		Vector3 overhead = Camera.main.transform.position;
		camera.UseCombatMode(new Point(30, 30));
		Player.Wait(1);
		camera.UseOverheadMode();
		Player.Frame();
		// One frame after the switch the camera is still scrolling and low (y under 10); a second
		// later it rests exactly at the overhead position it had at first.
		Assert.True(camera.Scrolling && Camera.main.transform.position.y < 10);
		Player.Wait(1);
		Assert.False(camera.Scrolling);
		Assert.Equal(overhead, Camera.main.transform.position);

		// Back to overhead when already there: the zoom out ends
		camera.UseOverheadMode();
		Player.Wait(1);
		Assert.False(camera.Scrolling);
	}

	[Fact]
	public void DamagedComputerShipHealsOutOfTheEnemysReach()
	{
		// A bomber within the destroyer's reach steps to the nearest area out of it
		Battle(1, 4, (ShipType.HumanDestroyer, 20, 30), (ShipType.NautilidBomber, 30, 30));
		Ship(ShipType.NautilidBomber).LifePoints = 1;
		Player.Press("Done");
		Player.Wait(6);
		Assert.Equal(new Point(34, 30), Ship(ShipType.NautilidBomber).Position);
	}

	[Fact]
	public void ComputerShipAfterOneOnAutopilotTakesItsTurn()
	{
		Battle(1, 4, (ShipType.HumanFigher, 20, 30), (ShipType.NautilidFighter, 50, 20), (ShipType.NautilidBomber, 50, 40));
		ShipInfo autopilot = Ship(ShipType.NautilidFighter);
		// The fighter goes on autopilot to the cell it already holds; the bomber, which acts after
		// it, must still log a goal.
		autopilot.Autopilot(autopilot.Position);
		List<string> log = new List<string>();
		Application.RegisterLogCallback((text, stack, type) => log.Add(text));
		Player.Press("Done");
		Player.Wait(8);
		Assert.Contains(log, l => l.StartsWith("'NautilidBomber' Goal"));
	}

	[Fact]
	public void TimedTurnEndsItself()
	{
		// Turn length index 0 gives a timed turn that is still running at 27 seconds and has
		// passed to team 1 by 30.
		BattleManager battle = Battle(1, 0, (ShipType.HumanFigher, 20, 30), (ShipType.NautilidFighter, 50, 30));
		Player.Wait(27);
		Assert.Equal(0, battle.CurrentTeamIndex);
		Player.Wait(3);
		Assert.Equal(1, battle.CurrentTeamIndex);
	}

	[Fact]
	public void TwoPlayersHandTheTurnOverAndTheSecondPlaysTheNautilids()
	{
		BattleManager battle = Battle(2, 4, (ShipType.HumanFigher, 20, 30), (ShipType.NautilidFighter, 50, 30));
		Assert.Contains("Label \"Humans Turn\"", Player.Screen());
		// A click in the middle of the screen closes the "Humans Turn" notice so that the turn can
		// be played.
		Player.Click(512, 400);
		Player.Wait(1);
		Player.Press("Done");
		Player.Wait(3);
		Assert.Contains("Label \"Nautilids Turn\"", Player.Screen());

		Player.Click(512, 400);
		Player.Wait(1);
		// After the hand-over the active ship belongs to team 1, the Nautilids, who are played by
		// the second player.
		Assert.Equal(1, battle.ActiveShip.Team);
		Assert.True(Player.Press("Done"));
	}

	[Fact]
	public void PauseResumesOrAbortsAfterConfirmation()
	{
		Battle(1, 4, (ShipType.HumanFigher, 20, 30), (ShipType.NautilidFighter, 50, 30));
		Assert.True(Player.Press("Pause"));
		Player.Wait(1);
		// Each click flips a toggle from on to off, and its label changes with it.
		MenuTests.ClickOn("Toggle", "Music (on)");
		MenuTests.ClickOn("Toggle", "Sound Effects (on)");
		Assert.Contains("Toggle \"Music (off)\"", Player.Screen());
		Assert.Contains("Toggle \"Sound Effects (off)\"", Player.Screen());
		Assert.True(Player.Press("Resume"));
		Player.Wait(1);
		Assert.True(Player.Press("Pause"));
		Assert.True(Player.Press("Abort Battle"));
		Player.Wait(1);
		Assert.True(Player.Press("Yes"));
		Player.Wait(2);
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void ResetHintsShowThemAgainOneAtATimeKeepingTheirPage()
	{
		Battle(1, 4, (ShipType.HumanFigher, 20, 30), (ShipType.NautilidFighter, 50, 30));
		Player.Press("Pause");
		Assert.True(Player.Press("Reset Hints"));
		Player.Press("Resume");
		Player.Wait(4);
		Assert.Contains("Window \"Your fleet   (Hint 1 of 5)\"", Player.Screen());
		// While the hint window is open, "Done" cannot be pressed.
		Assert.False(Player.Press("Done"));

		Assert.True(Player.Press("OK"));
		Player.Wait(1);
		Assert.DoesNotContain("Window", Player.Screen());
		// Closing the first hint stores page 1 under TUTORIAL_PAGE in PlayerPrefs.
		Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL_PAGE"));
		Assert.True(Player.Press("Done"));
	}

	[Fact]
	public void WonSkirmishShowsTheWinnerRaisesTheScoreAndReturnsToTheMenu()
	{
		// The fighter with one life point starts beside the destroyer, so the first combat round
		// ends the battle in the humans' favour.
		Battle(1, 4, (ShipType.HumanDestroyer, 20, 30), (ShipType.NautilidFighter, 25, 31));
		Ship(ShipType.NautilidFighter).LifePoints = 1;
		Player.Press("Done");
		Player.Wait(15);
		string screen = Player.Screen();
		Assert.Contains("Humans Win!", screen);
		Assert.Contains("Nautilid : 1", screen);
		List<GameCenterScore> scores = null;
		GameCenterManager.scoresForPlayerIdLoaded += s => scores = s;
		// Scores and achievements come back through events on GameCenterManager, so each handler
		// is added before its request and two frames are run before the check.
		GameCenterBinding.retrieveScoresForPlayerId("G:1", "SkirmishWinsStandard");
		Player.Frames(2);
		Assert.Equal(1, scores[0].value);
		List<GameCenterAchievement> achievements = null;
		GameCenterManager.achievementsLoaded += a => achievements = a;
		GameCenterBinding.getAchievements();
		Player.Frames(2);
		Assert.Contains(achievements, a => a.identifier == "WinSkirmishStandard" && a.completed);

		Assert.True(Player.Press("Click to continue"));
		Player.Wait(2);
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void MineGoesOffWhenAHumanShipStopsNextToIt()
	{
		Session.Begin();
		Manager<GlobalData>.Instance.GameType = GameType.Campaign;
		// Campaign battle index 3 is a scenario with four mines; after one has gone off, three
		// remain.
		Manager<GlobalData>.Instance.CampaignBattleNo = 3;
		Manager<GlobalData>.Instance.TutorialDone = true;
		Player.Load("battle");
		Player.Wait(3);
		NautilidMine mine = (NautilidMine)Object.FindObjectsOfType(typeof(NautilidMine))[0];
		// Picks the human ship with the most maximum life points.
		ShipInfo ship = Object.FindObjectsOfType(typeof(ShipInfo)).Cast<ShipInfo>().Where(s => s.Team == 0).OrderBy(s => s.MaxLifePoints).Last();
		ship.Position = new Point(mine.location.X + 1, mine.location.Y);
		// The ship was moved by setting Position, so the grid is recalculated at once to know the
		// cell is now taken.
		GameObject.Find("Grid").GetComponent<Grid>().ReCalculateImmediate();

		Player.Press("Done");
		Player.Wait(30);
		Assert.Equal(3, Object.FindObjectsOfType(typeof(NautilidMine)).Length);
		Assert.True(ship.LifePoints < ship.MaxLifePoints);
		// The cell of the mine that went off no longer holds an obstacle.
		Assert.Null(GameObject.Find("Grid").GetComponent<Grid>().GetObstacleAt(mine.location));
	}

	[Fact]
	public void ValidTargetLocationNamesWhyACellIsRefused()
	{
		Battle(1, 4, (ShipType.HumanFigher, 20, 30), (ShipType.NautilidFighter, 23, 30));
		Grid grid = GameObject.Find("Grid").GetComponent<Grid>();
		grid.AddHulk(GameObject.Find("ShipFactory").GetComponent<ShipFactory>().CreateShip(ShipType.NautilidFighter, 20, 28, false));
		grid.ReCalculateImmediate();
		Point asteroid = ((Obstacle)Object.FindObjectsOfType(typeof(Asteroid))[0]).location;
		// The refusal reasons are checked in this order: off the grid, out of reach (checked only
		// when testRange is set), a live ship, a hulk, an obstacle. Cell 20,32 is a free cell in
		// reach.
		var cases = new[] {
			(new Point(-1, 30), false, LastValidLocationCheckError.Bounds), (new Point(40, 40), true, LastValidLocationCheckError.Range),
			(new Point(23, 30), false, LastValidLocationCheckError.Ship), (new Point(20, 28), false, LastValidLocationCheckError.Hulk),
			(asteroid, false, LastValidLocationCheckError.Obstacle), (new Point(20, 32), true, LastValidLocationCheckError.None) };
		foreach ((Point cell, bool testRange, LastValidLocationCheckError error) in cases)
		{
			Assert.Equal(error == LastValidLocationCheckError.None, grid.ValidTargetLocation(cell, Ship(ShipType.HumanFigher), testRange));
			// lastError is written on every call, so after a valid cell it reads None.
			Assert.Equal(error, grid.lastError);
		}
	}
}
