/*
 * Prefab maps a campaign scenario number to a scenario script prefab, built on demand. Make takes
 * a Player prefab named after the script type and adds that script to it; the cases that need more
 * fill in the skin and fixed data. Numbers without a case, such as 1 or 4, return null, and
 * CampaignData stores that result for the scenario.
 */
using UnityEngine;

/// <summary>
/// The scenario script prefabs that the battle instantiates for the campaign scenarios with rules of
/// their own; null for the others.
/// </summary>
public static class ScenarioScripts
{
	public static GameObject Prefab(int scenarioNo)
	{
		switch (scenarioNo)
		{
		case 2:
			return Make<Scenario2>().gameObject;
		case 3:
			Scenario3 s3 = Make<Scenario3>();
			s3.skin = Art.Skin;
			return s3.gameObject;
		case 5:
			Scenario5 s5 = Make<Scenario5>();
			s5.skin = Art.Skin;
			s5.windowTitle = new string[] { "Blockade", "Warning!", "Reinforcements" };
			// Types and positions pair by index: one destroyer at cell 4,16 and one at 4,48.
			s5.humanReinforcementsType = new ShipType[] { ShipType.HumanDestroyer, ShipType.HumanDestroyer };
			s5.humanReinforcementPos = new Vector2[] { new Vector2(4, 16), new Vector2(4, 48) };
			return s5.gameObject;
		case 7:
			Scenario7 s7 = Make<Scenario7>();
			s7.skin = Art.Skin;
			return s7.gameObject;
		case 8:
			Scenario8 s8 = Make<Scenario8>();
			s8.skin = Art.Skin;
			return s8.gameObject;
		case 12:
			Scenario12 s12 = Make<Scenario12>();
			s12.skin = Art.Skin;
			return s12.gameObject;
		case 13:
			return Make<Scenario13>().gameObject;
		case 14:
			Scenario14 s14 = Make<Scenario14>();
			s14.skin = Art.Skin;
			return s14.gameObject;
		case 15:
			return Make<Scenario15>().gameObject;
		}
		return null;
	}

	static T Make<T>() where T : IScenarioScript
	{
		return Player.Prefab(typeof(T).Name).AddComponent<T>();
	}
}
