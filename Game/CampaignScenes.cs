/*
 * Campaign builds the campaign screen, then calls CampaignData and keeps that object's component
 * in _campaignData; the battle scene calls CampaignData as well. CampaignData reads two
 * tab-separated tables through Rows: each scenario row becomes a child ScenarioData object, and
 * each Nautilid row goes under the scenario whose number text matches its first column. Any
 * malformed number or unknown ShipType name makes int.Parse or Enum.Parse throw, so one bad row
 * stops the whole build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The campaign screen and the "CampaignData" object that it and the battle read: the 15
/// scenarios of Game/data/campaign.txt with their Nautilids from scenarios.txt, the briefings
/// (split by "==" lines) and the journal.
/// </summary>
public static class CampaignScenes
{
	public static void Campaign()
	{
		GameObject go = new GameObject("CampaignUI");
		CampaignUI ui = go.AddComponent<CampaignUI>();
		ui.skin = Art.Skin;
		ui.backgroundTexture = Art.Texture("campaign_background", 1024, 768);
		ui.blackTexture = Art.Texture("black");
		ui.messageBreakBarTexture = Art.Texture("message_break_bar", 512, 15);
		ui.fadePrefab = Prefabs.Fader();
		ui.selectedSound = Art.Clip();
		ui.panel = go.AddComponent<SlidingUIPanel>();
		ui.panel.visiblePosition = new Vector2(0, 680);
		ui.panel.invisiblePosition = new Vector2(0, 768);
		ui.panel.changeStateTime = 0.3f;
		ui.scanlineRenderer = go.AddComponent<ScanlineEffect>();
		ui.scanlineRenderer.imageTintColor = Color.white;
		ui.scanlineRenderer.dimColor = Color.gray;
		ui.iapManager = go.AddComponent<IAPUnlocker>();
		ui._campaignData = CampaignData().GetComponent<CampaignData>();
	}

	public static GameObject CampaignData()
	{
		GameObject go = new GameObject("CampaignData");
		CampaignData data = go.AddComponent<CampaignData>();
		string[][] scenarios = Rows("campaign.txt");
		string[][] nautilids = Rows("scenarios.txt");
		data.scenarioData = new ScenarioData[scenarios.Length];
		data.scenarioDate = new string[scenarios.Length];
		for (int i = 0; i < scenarios.Length; i++)
		{
			string[] row = scenarios[i];
			GameObject child = new GameObject("Scenario" + row[0]);
			child.transform.parent = go.transform;
			ScenarioData scenario = child.AddComponent<ScenarioData>();
			data.scenarioData[i] = scenario;
			scenario.scenarioNo = int.Parse(row[0]);
			data.scenarioDate[i] = row[1];
			scenario.backgroundIndex = int.Parse(row[2]);
			scenario.minesCount = int.Parse(row[3]);
			scenario.AsteroidCount = int.Parse(row[4]);
			// Only the exact text yes turns carryover on; Yes or any other value leaves it off.
			scenario.carryoverLifePoints = row[5] == "yes";
			scenario.HoldForTurn = int.Parse(row[6]);
			// A comma list of ShipType names, so HumanCorvette,HumanDestroyer gives two
			// reinforcements; an empty column yields one empty name, which Enum.Parse rejects, so
			// the column needs at least one name.
			scenario.reinforcements = row[7].Split(',').Select(Enum.Parse<ShipType>).ToArray();
			// Every column from 8 on is one asteroid region, so a row with exactly eight columns
			// gets none.
			scenario.AsteroidRegions = row.Skip(8).Select(Region).ToArray();
			scenario.scenerioScriptPrefab = ScenarioScripts.Prefab(scenario.scenarioNo);
			List<NautilidData> list = new List<NautilidData>();
			// Matched as text, so the scenario column has to be written exactly as in
			// campaign.txt: 3 and 03 do not match.
			foreach (string[] n in nautilids.Where(n => n[0] == row[0]))
			{
				GameObject nautilid = new GameObject("Nautilid");
				nautilid.transform.parent = child.transform;
				NautilidData nd = nautilid.AddComponent<NautilidData>();
				nd.shipType = Enum.Parse<ShipType>(n[1]);
				nd.position = new Vector2(int.Parse(n[2]), int.Parse(n[3]));
				nd.appearanceRound = int.Parse(n[4]);
				list.Add(nd);
			}
			scenario.nautilids = list.ToArray();
		}
		// One briefing more than the scenarios: the closing one, shown once the last is won.
		data.briefings = string.Join("\n", Art.Lines("briefings.txt")).Split("\n==\n").Select(b => new TextAsset(b)).ToArray();
		data.journalText = new TextAsset(string.Join("\n", Art.Lines("journal.txt")));
		return go;
	}

	static string[][] Rows(string file)
	{
		// Blank lines and lines that start with # are dropped, and the rest split on tabs, so a
		// field can hold commas and spaces.
		return Art.Lines(file).Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split('\t')).ToArray();
	}

	static Rect Region(string text)
	{
		// Four comma-separated integers x, y, width, height: 2,10,6,4 becomes Rect(2, 10, 6, 4).
		int[] r = text.Split(',').Select(int.Parse).ToArray();
		return new Rect(r[0], r[1], r[2], r[3]);
	}
}
