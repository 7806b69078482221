/*
 * Static helpers for Google Play Games. Initialization and sign-in each run once through their
 * flags, and score posting and the leaderboard UI are skipped until sign-in succeeds.
 */
using UnityEngine;
using GooglePlayGames;

public class GGPlayGamesWrapper
{
	public static bool IsActivate = false;
	public static bool IsSignIn = false;

	public static void InitGameServices()
	{
		if (!IsActivate)
		{
			IsActivate = true;
			GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new
				GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
					.Build();
			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate();
		}
	}

	public static void SignIn()
	{
		if (!IsSignIn)
		{
			// IsSignIn is set only when the callback returns, so calls made before then are
			// ignored. A failed attempt leaves it false, and SignIn can be tried again.
			Social.localUser.Authenticate((bool success) =>
			{
				IsSignIn = success;
			});
		}
	}

	public static void PostScore(int score, string board)
	{
		if (IsSignIn)
		{
			Social.ReportScore(score, board, (bool success) =>
			{
			});
		}
	}

	public static void ShowLeaderboardUI()
	{
		if (IsSignIn) 
		{
			Social.ShowLeaderboardUI();
		}
	}
}
