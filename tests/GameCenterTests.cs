/*
 * Each test starts a fresh session with Session.Begin and lets the game run with Player.Wait. It
 * then reads the outcome from PlayerPrefs, from the console text the Show methods print, or from a
 * local HTTP listener. Shown captures that console text.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The online game service and the error log server, through the main menu as the start builds it.
/// </summary>
public class GameCenterTests
{
	[Fact]
	public void KillProgressAddsUpAndStopsAtAHundred()
	{
		Session.Begin();
		// One waited step is enough for sign-in to finish, while before any wait SignedIn is still
		// false, as the next test checks.
		Player.Wait(1);
		GameCenter gameCenter = Manager<GameCenter>.Instance;
		Assert.True(gameCenter.SignedIn);
		// Each Nautilid kill adds 2 to KillNautilid2, as BattleManager records it
		gameCenter.RecordAchievementProgress("KillNautilid2", 2);
		gameCenter.RecordAchievementProgress("KillNautilid2", 2);
		Assert.Equal(4, PlayerPrefs.GetInt("KillNautilid2"));
		// Sixty-two calls of 2 would reach 124, but the stored value must be 100, so progress is
		// capped there.
		for (int kill = 0; kill < 60; kill++)
			gameCenter.RecordAchievementProgress("KillNautilid2", 2);
		Assert.Equal(100, PlayerPrefs.GetInt("KillNautilid2"));
		Assert.Contains("Achievement KillNautilid2: 100%", Shown(gameCenter.ShowAchievements));

		// A reset before the achievement list has come resets the service; after it, the local copies too
		gameCenter.Reset();
		Assert.Contains("Achievement KillNautilid2: no progress yet", Shown(gameCenter.ShowAchievements));
		// Once waiting has let the achievement list arrive, Reset also clears the PlayerPrefs
		// copy.
		Player.Wait(4);
		gameCenter.Reset();
		Assert.Equal(0, PlayerPrefs.GetInt("KillNautilid2"));
	}

	[Fact]
	public void ScoreWhileSignedOutIsUploadedAfterSignIn()
	{
		Session.Begin();
		GameCenter gameCenter = Manager<GameCenter>.Instance;
		Assert.False(gameCenter.SignedIn);
		gameCenter.SetLowestScore("FastestCampaignCompletionTime", 4321);
		// The upload that fails while signed out is remembered under LastScoreSyncFailed, and that
		// key must be gone once the score is sent after sign-in.
		Assert.Equal(1, PlayerPrefs.GetInt("LastScoreSyncFailed"));
		Player.Wait(1);
		Assert.True(gameCenter.SignedIn);
		Assert.False(PlayerPrefs.HasKey("LastScoreSyncFailed"));
		Assert.Contains("Leaderboard FastestCampaignCompletionTime: 4321", Shown(gameCenter.ShowLeaderboards));
	}

	[Fact]
	public void ErrorAfterStartUpReachesTheLogServer()
	{
		// Binding to port 0 lets the system pick a free port, which is released and reused as the
		// HTTP listener's prefix. The variable is cleared right after Session.Begin, so it only
		// reaches this session's start-up.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string url = "http://localhost:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		using HttpListener server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		Environment.SetEnvironmentVariable("EXCEPTION_LOGGER_URL", url + "exceptions");
		Session.Begin();
		Environment.SetEnvironmentVariable("EXCEPTION_LOGGER_URL", null);
		Player.Wait(1);
		// Listening starts before the error is logged, and the wait for the post is bounded to
		// five seconds.
		Task<HttpListenerContext> post = server.GetContextAsync();
		Debug.LogError("Reactor breach");
		Assert.True(post.Wait(5000));
		// The body is URL-decoded before matching, so the expected text can be written plainly.
		string body = WebUtility.UrlDecode(new StreamReader(post.Result.Request.InputStream).ReadToEnd());
		post.Result.Response.Close();
		Assert.Contains("Exception : Reactor breach", body);
	}

	/// <summary>
	/// Points Console.Out at a buffer while show runs and checks that show returned true. The old
	/// writer is restored in finally even when that check fails, so later output still goes to the
	/// real console.
	/// </summary>
	static string Shown(Func<bool> show)
	{
		TextWriter console = Console.Out;
		StringWriter shown = new StringWriter();
		Console.SetOut(shown);
		try
		{
			Assert.True(show());
		}
		finally
		{
			Console.SetOut(console);
		}
		return shown.ToString();
	}
}
