/*
 * Checks the rules that the jobs rest on: input blocking on every menu and HUD button, taps during
 * a pop, the target and reward tables, the one-time grant of tools, switching between tools, and
 * the guard on continuing. Like JobTests, each test starts from the scene SceneTest builds on seed
 * 1 with a fresh save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
	[Fact]
	public void EveryButtonIsIgnoredWhileInputIsBlocked()
	{
		// Takes a snapshot of the console, so any output from a blocked button would show up as a
		// difference.
		string printed = console.ToString();
		Managers.mInputManager.canInput = false;
		foreach (string button in new[] { "OnPlayButton", "OnContinueButton", "OnShareButton", "OnRankingButton", "OnExitButton" })
			Host.Press("MainMenuUI." + button);
		Assert.IsType<ReadyState>(Managers.mStateManager.currentState);
		Assert.False(Application.hasQuit);
		Assert.Equal(printed, console.ToString());

		Managers.mInputManager.canInput = true;
		NewGame();
		// Clears the effect clip first, so any button sound would leave a clip behind.
		Managers.mAudioManager.effectAudioSource.clip = null;
		Managers.mInputManager.canInput = false;
		foreach (string button in new[] { "OnHammerButton", "OnBrushButton", "OnExchangeButton", "OnGiftButton", "OnPauseButton" })
			Host.Press("InGameUI." + button);
		Assert.Equal("panels: InGameUI", Host.Screen().Split('\n')[0]);
		Assert.False(Managers.mSkillManager.isSkillActivate);
		Assert.Equal((3, 3, 3), (Data.hammerCount, Data.brushCount, Data.exchangeCount));
		Assert.Null(Managers.mAudioManager.effectAudioSource.clip);
	}

	[Fact]
	public void TapWhileALargeGroupPops_ChangesNothing()
	{
		NewGame();
		var (row, col) = FindGroup(true).Value;
		var group = Group(row, col);
		var other = Enumerable.Range(0, 100).Select(n => (n / 10, n % 10)).First(c => !group.Contains(c) && Group(c.Item1, c.Item2).Count > 1);
		Host.Tap(row, col);
		Host.Tap(row, col);
		// At 0.35 s, five of the group's pieces are expected to have popped with the rest still
		// lit. The tap on the other group must add no selection.
		Host.Wait(0.35f);
		Host.Tap(other.Item1, other.Item2);
		Assert.Equal(group.Count - 5, Selected);
		Host.Wait(0.08f * group.Count + 0.6f);
		Assert.Equal(100 - group.Count, Pieces);
		Assert.Equal(0, Selected);
	}

	[Fact]
	public void TargetScoreTable()
	{
		Assert.Equal(new[] { 1000, 3000, 6000, 27000, 31000 }, new[] { 1, 2, 3, 10, 11 }.Select(Data.GetTargetScore));
	}

	[Fact]
	public void RewardLookup_WithAndWithoutAnEntry()
	{
		// Star counts 0, 4 and 9 have table entries, while 10 and above give no reward.
		Assert.Equal(new[] { 2000, 1680, 380, 0, 0 }, new[] { 0, 4, 9, 10, 25 }.Select(Data.GetReward));
	}

	[Fact]
	public void NewSave_GrantsToolsOnceWithAudioOn()
	{
		Assert.Contains("\"highScore\":0", Saved);
		Assert.Contains("\"isFirstGame\":false,\"isAudioEnabled\":true", Saved);
		// The tools are granted only on the first game, so a restart keeps the lowered count.
		Data.hammerCount = 1;
		Start();
		Assert.Equal((1, 3, 3), (Data.hammerCount, Data.brushCount, Data.exchangeCount));
	}

	[Fact]
	public void SwitchingTools_DropsTheActiveOne()
	{
		NewGame();
		Host.Press("InGameUI.OnBrushButton");
		Host.Press("InGameUI.OnHammerButton");
		Assert.False(Shown("Brush"));
		Assert.True(Shown("Hammer"));
		Assert.Equal(emSkillType.hammerSkill, Managers.mSkillManager.activateSkill);
		GameObject target = Managers.mSkillManager.activateStar;
		// Pressing the active tool again keeps its current target.
		Host.Press("InGameUI.OnHammerButton");
		Assert.Equal(target, Managers.mSkillManager.activateStar);

		// Exchange drops the hammer without spending one and uses up one exchange.
		Host.Press("InGameUI.OnExchangeButton");
		Assert.False(Shown("Hammer"));
		Assert.False(Managers.mSkillManager.isSkillActivate);
		Assert.Equal(0, Selected);
		Assert.Equal((3, 3, 2), (Data.hammerCount, Data.brushCount, Data.exchangeCount));
	}

	[Fact]
	public void ContinueVideo_OnlyResumesAFinishedGame()
	{
		// With no finished game, Continue neither changes state nor opens the game screen.
		Host.Press("MainMenuUI.OnContinueButton");
		Assert.IsType<ReadyState>(Managers.mStateManager.currentState);
		Assert.False(Shown("InGameUI"));
	}
}
