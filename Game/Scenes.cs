/*
 * Register ties each scene name to the static builder that creates that scene's objects; the
 * builders are passed as method groups, so nothing is built during Register itself.
 */
using UnityEngine;

/// <summary>
/// Registers a builder for each scene that the scripts load by name.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Player.AddScene("startup", MenuScenes.StartUp);
		Player.AddScene("mainmenu", MenuScenes.MainMenu);
		Player.AddScene("campaign_setup", MenuScenes.CampaignSetup);
		Player.AddScene("config_skirmish", MenuScenes.ConfigSkirmish);
		Player.AddScene("config_strikegroup", MenuScenes.ConfigStrikeGroup);
		Player.AddScene("battlesceneloader", MenuScenes.BattleSceneLoader);
		Player.AddScene("data_archives", ArchiveScenes.DataArchives);
		Player.AddScene("story", ArchiveScenes.Story);
		Player.AddScene("timeline", ArchiveScenes.Timeline);
		Player.AddScene("ships_info", ArchiveScenes.ShipsInfo);
		Player.AddScene("nautilid_intel", ArchiveScenes.NautilidIntel);
		Player.AddScene("help", ArchiveScenes.Help);
		Player.AddScene("leaderboards", ArchiveScenes.Leaderboards);
		// Campaign and battle both build a CampaignData object through
		// CampaignScenes.CampaignData.
		Player.AddScene("campaign", CampaignScenes.Campaign);
		Player.AddScene("battle", BattleScene.Battle);
	}
}
