/*
 * Runs each player-facing feature of the game end to end. A test presses buttons or taps cells
 * through Host, steps the simulated clock with Host.Wait, and then reads the printed board, the
 * HUD texts, the save file, the console output and the managers' fields. Each test begins from the
 * scene that SceneTest builds on a fresh save folder with seed 1. A test calls Start(9) when it
 * needs a board that the helpers' play cannot pass. NewGame, Clear and PlayLevel wait out pops and
 * settling, so the checks that follow see a still board.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>One test a job of the game, started as the Player starts it.</summary>
public class JobTests : SceneTest
{
	[Fact]
	public void J01_StartUp_LoadsSaveAndShowsMenu()
	{
		// A fresh save already holds three of each tool, written as JSON before any button is
		// pressed.
		Assert.Contains("\"hammerCount\":3,\"brushCount\":3,\"exchangeCount\":3", Saved);
		Assert.Equal(2000, Data.GetReward(0));
		Assert.True(Shown("MainMenuUI"));
		Assert.False(Shown("InGameUI"));
		// Sign-in, the loaded video and the AppsFlyer line are expected after only the single
		// frame that the SceneTest constructor steps.
		Assert.True(GGPlayGamesWrapper.IsSignIn);
		Assert.True(Managers.mAdverManager.isVideoLoaded);
		Assert.Contains("AppsFlyer: initialised", console.ToString());
		Assert.True(Managers.mAudioManager.musicAudioSource.isPlaying);
	}

	[Fact]
	public void J02_NewGame_FillsBoardAndHoldsInput()
	{
		// Panels switch on the press itself, so no wait comes before these checks.
		Host.Press("MainMenuUI.OnPlayButton");
		Assert.True(Shown("InGameUI"));
		Assert.False(Shown("MainMenuUI"));
		// A new game opens at score 0 on level 1, with the target of 1000 that TargetScoreTable
		// also expects.
		Assert.Equal(new[] { "0", "1", "1000" }, new[] { Hud.currentScoreText.text, Hud.topLevelLabel.text, Hud.topTargetLabel.text });
		Host.Wait(0.5f);
		Assert.True(Hud.levelMessageLabel.transform.position.x < 5f);
		// Input is still blocked at 3 s and is back by 3.5 s, which is why NewGame waits 4 s.
		Host.Wait(2.5f);
		Assert.False(Managers.mInputManager.canInput);
		Host.Wait(0.5f);
		Assert.True(Managers.mInputManager.canInput);
		Assert.Equal(100, Pieces);
		// Board prints empty cells as '.' and selected pieces in upper case, and either would show
		// up in this distinct set. So the check also proves that the full board has no empty or
		// selected cell.
		Assert.Equal("bgopr", new string(string.Concat(Host.Board()).Distinct().OrderBy(c => c).ToArray()));
	}

	[Fact]
	public void J03_TwoClicks_LightThenClearAGroup()
	{
		NewGame();
		// Scans row by row for a piece with no same-coloured neighbour. Tapping it twice must
		// neither select it nor clear it.
		var lone = Enumerable.Range(0, 100).Select(n => (n / 10, n % 10)).First(c => Group(c.Item1, c.Item2).Count == 1);
		Host.Tap(lone.Item1, lone.Item2);
		Assert.Equal(0, Selected);
		Host.Tap(lone.Item1, lone.Item2);
		Host.Wait(0.5f);
		Assert.Equal(100, Pieces);

		var (row, col) = FindGroup(false).Value;
		// FindGroup(false) gives the smallest group of two or more and FindGroup(true) the
		// largest. Tapping the other group first shows that a tap on a new group moves the
		// selection, leaving only n pieces lit.
		var (otherRow, otherCol) = FindGroup(true).Value;
		Host.Tap(otherRow, otherCol);
		int n = Group(row, col).Count;
		Host.Tap(row, col);
		Assert.Equal(n, Selected);
		Assert.True(char.IsUpper(Cell(row, col)));

		Host.Tap(row, col);
		// Score for a group of n is (10 + (n - 2) * 5) * n. For n = 3 that is 15 * 3 = 45, and
		// each FlyScore text shows 45 / 3 = 15.
		int total = (10 + (n - 2) * 5) * n;
		Assert.Contains(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.name == "FlyScore" && t.text == (total / n).ToString());
		Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "StarEffect");
		// Pieces pop 0.08 s apart, so this wait covers the whole group plus a margin.
		Host.Wait(0.08f * n + 0.1f);
		Assert.Equal(total, Game.CurrentScore);
		string[] words = { "NICE!", "GOOD!", "COOL!", "GREAT!", "PERFECT!" };
		string[] combos = { "combo_heihei", "combo_good", "combo_cool", "combo_great", "combo_perfect" };
		// The index is min(n, 6) - 2. A pair gives "NICE!", four pieces give "COOL!", and six or
		// more all give "PERFECT!".
		Assert.Equal(words[System.Math.Min(n, 6) - 2], Hud.tipsText.text);
		Assert.Equal(combos[System.Math.Min(n, 6) - 2], Managers.mAudioManager.comboEffectAudioSource.clip.name);
		Assert.Equal(100 - n, Pieces);
	}

	[Fact]
	public void J04_OneClickMode_ClearsAtOnceUntilToggledBack()
	{
		NewGame();
		// Toggle switches to one-click mode, so Clear taps only once here.
		Host.Toggle();
		var (row, col) = FindGroup(true).Value;
		int n = Group(row, col).Count;
		Clear(row, col, false);
		Assert.Equal(100 - n, Pieces);

		// Toggling again restores two-click mode, and one tap still only selects after a full
		// second.
		Host.Toggle();
		(row, col) = FindGroup(true).Value;
		Host.Tap(row, col);
		Host.Wait(1f);
		Assert.Equal(100 - n, Pieces);
		Assert.Equal(Group(row, col).Count, Selected);
	}

	[Fact]
	public void J05_BoardSettles_PiecesFallAndColumnsCloseLeft()
	{
		NewGame();
		int fewestColumns = 10;
		PlayLevel(true, () =>
		{
			string[] board = Host.Board();
			// Cell counts row 0 from the bottom of the printed board. Each column's pieces must
			// fill rows 0 up to its height with no gap, and the non-empty columns must come first
			// from the left.
			int[] heights = Enumerable.Range(0, 10).Select(c => board.Count(r => r[c] != '.')).ToArray();
			for (int c = 0; c < 10; c++)
				Assert.All(Enumerable.Range(0, heights[c]), r => Assert.NotEqual('.', Cell(r, c)));
			int columns = heights.Count(h => h > 0);
			Assert.All(heights.Take(columns), h => Assert.True(h > 0));
			fewestColumns = System.Math.Min(fewestColumns, columns);
		});
		// On seed 1, at least one column has to empty during the level for the leftward closing to
		// be tested at all.
		Assert.True(fewestColumns < 10);
	}

	[Fact]
	public void J06_J07_LevelPassed_RewardThenNextLevel()
	{
		NewGame();
		bool tagShown = false;
		// CompleteTag is sampled after every clear because it may be gone once PlayLevel's final
		// wait ends.
		PlayLevel(true, () => tagShown |= Shown("CompleteTag"));
		Assert.True(tagShown);
		Assert.Equal("applause", Managers.mAudioManager.applauseEffectAudioSource.clip.name);
		Assert.Equal(2, Game.CurrentLevel);
		Assert.Equal("3000", Hud.topTargetLabel.text);
		Assert.Equal(100, Pieces);
		Assert.Equal(0, Selected);
		// The reward comes from the stars left over and is looked up in the same table that
		// RewardLookup checks.
		Assert.Equal(Data.GetReward(Game.LeaveStarCount), Game.RewardScore);
		Assert.Equal(Hud.leaveStarCountText.text, Game.LeaveStarCount.ToString());
	}

	[Fact]
	public void J07_LevelNotPassed_GameOver()
	{
		// Seed 9 with smallest-first play is expected to leave the level short of its target.
		Start(9);
		NewGame();
		int before = 0;
		// Records the score after each clear, so it holds the last value before the end-of-level
		// reward.
		PlayLevel(false, () => before = Game.CurrentScore);
		Assert.True(before < 1000);
		Assert.IsType<OverState>(Managers.mStateManager.currentState);
		Assert.True(Shown("MainMenuUI"));
		Assert.Equal(0, Pieces);
		// A failed level still adds the reward for the stars left.
		Assert.Equal(before + Data.GetReward(Game.LeaveStarCount), Game.CurrentScore);
	}

	[Fact]
	public void J08_BestScore_SavedReportedAndKept()
	{
		NewGame();
		var (row, col) = FindGroup(true).Value;
		Clear(row, col, true);
		int best = Game.CurrentScore;
		Assert.Contains("\"highScore\":" + best, Saved);
		Host.Press("InGameUI.OnPauseButton");
		Host.Press("PauseUI.OnHomeButton");
		Host.Wait(1f);
		Host.Press("MainMenuUI.OnRankingButton");
		Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: " + best, console.ToString());
		// Start rebuilds the scene over the same save folder, so the best score must survive the
		// restart.
		Start();
		NewGame();
		Assert.Equal(best, Data.historyHighestScore);
	}

	[Fact]
	public void J09_Hammer_TargetsMovesAndClearsBlock()
	{
		NewGame();
		Host.Press("InGameUI.OnHammerButton");
		Assert.True(Shown("Hammer"));
		GameObject first = Managers.mSkillManager.activateStar;
		// Picks the piece at (5, 5) that differs from the one the hammer first marks, to prove the
		// tap moves the target.
		Star target = Object.FindObjectsOfType<Star>().First(s => s.index_i == 5 && s.index_j == 5 && s.gameObject != first);
		Host.Tap(5, 5);
		Assert.Equal(9, Selected);
		Assert.Equal(target.gameObject, Managers.mSkillManager.activateStar);
		Host.Tap(5, 5);
		Host.Wait(1.5f);
		Assert.False(Shown("Hammer"));
		Assert.False(Managers.mSkillManager.isSkillActivate);
		Assert.Equal(91, Pieces);
		// The hammer marks nine pieces, and 405 = (10 + 7 * 5) * 9 follows the same formula as a
		// normal clear.
		Assert.Equal(405, Game.CurrentScore);
		Assert.Contains("\"hammerCount\":2", Saved);
		Assert.Equal("2", Hud.hammerCountText.text);

		// Once the count is 0, the button opens the store instead of the tool.
		Data.hammerCount = 0;
		Host.Press("InGameUI.OnHammerButton");
		Assert.True(Shown("StorePanel"));
	}

	[Fact]
	public void J10_Brush_RecoloursTheTarget()
	{
		NewGame();
		Host.Press("InGameUI.OnBrushButton");
		Assert.True(Shown("ColourPanel"));
		Star first = Managers.mSkillManager.activateStar.GetComponent<Star>();
		int firstColour = first.color;
		Host.Tap(0, 0);
		Star star = Managers.mSkillManager.activateStar.GetComponent<Star>();
		Assert.Equal((0, 0), (star.index_i, star.index_j));
		Assert.NotEqual(first, star);
		// The panel hides the block for the target's own colour and shows the other four.
		Assert.False(Hud.brush.blocks[star.color].activeSelf);
		Assert.Equal(4, Hud.brush.blocks.Count(b => b.activeSelf));
		// Picks the next colour, wrapping 4 back to 0, so the new colour always differs from the
		// old one.
		int colour = (star.color + 1) % 5;
		Host.Press("Brush.OnBlockButton", colour.ToString());
		Assert.Equal(colour, star.color);
		Assert.Equal(((emStarColor)colour).ToString(), star.GetComponent<SpriteRenderer>().sprite.name);
		// Only the tapped piece changes, and the one the brush first marked keeps its colour.
		Assert.Equal(firstColour, first.color);
		Assert.False(Shown("Brush"));
		Assert.False(Managers.mSkillManager.isSkillActivate);
		Assert.Equal(2, Data.brushCount);

		Data.brushCount = 0;
		Host.Press("InGameUI.OnBrushButton");
		Assert.True(Shown("StorePanel"));
	}

	[Fact]
	public void J11_Exchange_ShufflesTheSamePieces()
	{
		NewGame();
		var (row, col) = FindGroup(true).Value;
		Clear(row, col, true);
		string before = string.Concat(Host.Board());
		Host.Press("InGameUI.OnExchangeButton");
		Assert.True(Shown("Tornado"));
		Assert.False(Managers.mInputManager.canInput);
		Assert.Equal(2, Data.exchangeCount);
		Host.Wait(1f);
		Assert.True(Managers.mInputManager.canInput);
		Assert.False(Shown("Tornado"));
		string after = string.Concat(Host.Board());
		Assert.NotEqual(before, after);
		// A shuffle keeps the same empty cells and the same multiset of letters, but the order
		// must change.
		Assert.Equal(before.Select(c => c == '.'), after.Select(c => c == '.'));
		Assert.Equal(before.OrderBy(c => c), after.OrderBy(c => c));
		Star moved = Object.FindObjectsOfType<Star>().First();
		Assert.Equal(Game.getPositionByIndex(moved.index_i, moved.index_j), (Vector2)moved.transform.position);

		Data.exchangeCount = 0;
		Host.Press("InGameUI.OnExchangeButton");
		Assert.True(Shown("StorePanel"));
	}

	[Fact]
	public void J12_Store_BuyAndWatchVideo()
	{
		NewGame();
		Host.Press("InGameUI.OnGiftButton");
		Assert.True(Shown("StorePanel"));
		Assert.True(Shown("WatchVideo"));
		// The purchase fails by default, so no tools are added and no SKU panel appears.
		Host.Press("StoreUI.OnBuyButton");
		Assert.Equal(3, Data.hammerCount);
		Assert.False(Shown("ShowSkuPanel"));

		Store.pays = true;
		// Store.pays is static, so finally resets it even if the press throws.
		try { Host.Press("StoreUI.OnBuyButton"); }
		finally { Store.pays = false; }
		Assert.Equal((13, 13, 13), (Data.hammerCount, Data.brushCount, Data.exchangeCount));
		Assert.True(Shown("ShowSkuPanel"));
		Assert.Contains("AppsFlyer: af_purchase", console.ToString());

		Host.Press("StoreUI.OnWatchVideoButton");
		// The video grants one more of each tool and saves it at once.
		Assert.Equal((14, 14, 14), (Data.hammerCount, Data.brushCount, Data.exchangeCount));
		Assert.Contains("\"hammerCount\":14", Saved);
		Host.Wait(5f);
		Assert.False(Shown("ShowSkuPanel"));
		Host.Press("StoreUI.OnCloseButton");
		Host.Wait(0.5f);
		Assert.False(Shown("StorePanel"));
	}

	[Fact]
	public void J13_Pause_ContinueAndHome()
	{
		NewGame();
		Host.Press("InGameUI.OnPauseButton");
		Assert.True(Shown("PauseUI"));
		Host.Press("PauseUI.OnContinueButton");
		Host.Wait(0.5f);
		Assert.False(Shown("PauseUI"));
		Assert.True(Shown("InGameUI"));

		Host.Press("InGameUI.OnPauseButton");
		Host.Press("PauseUI.OnHomeButton");
		Host.Wait(0.5f);
		// Going home shows an interstitial ad and clears the board.
		Assert.Contains("interstitial main_menu shown", console.ToString());
		Assert.True(Shown("MainMenuUI"));
		Assert.False(Shown("InGameUI"));
		Assert.Equal(0, Pieces);
	}

	[Fact]
	public void J14_Audio_OffStopsMusicAndEffects()
	{
		bool? told = null;
		// The callback receives the new audio status, so false is expected after the first press.
		AudioManager.OnAudioStatusChanged = on => told = on;
		AudioSource effects = Managers.mAudioManager.effectAudioSource;
		Host.Press("AudioManager.ChangeAudioStatus");
		Assert.False(told);
		Assert.Contains("\"isAudioEnabled\":false", Saved);
		Assert.False(Managers.mAudioManager.musicAudioSource.isPlaying);
		Host.Press("MainMenuUI.OnPlayButton");
		// With audio off, starting a game leaves the effects source with no clip.
		Assert.Null(effects.clip);

		Host.Press("AudioManager.ChangeAudioStatus");
		Assert.True(told);
		Assert.True(Managers.mAudioManager.musicAudioSource.isPlaying);
	}

	[Fact]
	public void J15_ContinueAfterGameOver_SameLevelAndScore()
	{
		Start(9);
		NewGame();
		PlayLevel(false);
		int score = Game.CurrentScore;
		// Continuing after game over shows a rewarded video and then restores level 1 with the
		// score as it stood.
		Host.Press("MainMenuUI.OnContinueButton");
		Assert.Contains("rewarded video free_tools shown", console.ToString());
		Assert.True(Shown("InGameUI"));
		Assert.False(Shown("MainMenuUI"));
		Host.Wait(4f);
		Assert.Equal((1, score), (Game.CurrentLevel, Game.CurrentScore));
		Assert.Equal(score.ToString(), Hud.currentScoreText.text);
		Assert.Equal(100, Pieces);
	}

	[Fact]
	public void J16_Share_SendsTextWithStoreLink()
	{
		Host.Press("MainMenuUI.OnShareButton");
		string sent = console.ToString();
		// Share goes through the Android plugin call printed to the console, with a Play Store
		// link.
		Assert.Contains("LSPlugin.shareText(com.unity3d.player.UnityPlayer.currentActivity, java.lang.String(\"Share To\")", sent);
		Assert.Contains("https://play.google.com/store/apps/details?id=", sent);
	}

	[Fact]
	public void J17_Ranking_ShowsLeaderboard()
	{
		// Sets the best score directly, so the leaderboard line can be checked without playing.
		Data.historyHighestScore = 120;
		Host.Press("MainMenuUI.OnRankingButton");
		Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 120", console.ToString());
	}

	[Fact]
	public void J18_Exit_QuitsTheApplication()
	{
		Host.Press("MainMenuUI.OnExitButton");
		Assert.True(Application.hasQuit);
	}
}
