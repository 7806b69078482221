using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the Player's own scene over a new save folder and reads what the game prints.</summary>
public abstract class SceneTest : IDisposable
{
	protected readonly string save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	protected readonly StringWriter console = new StringWriter();
	readonly TextWriter stdout = Console.Out;

	protected SceneTest()
	{
		Console.SetOut(console);
		Start();
	}

	protected void Start(int seed = 1)
	{
		SceneBuilder.Build(save, seed);
		Engine.Step();
	}

	public void Dispose()
	{
		Console.SetOut(stdout);
		if (Directory.Exists(save)) Directory.Delete(save, true);
	}

	protected static GameManager Game => Managers.mGameManager;
	protected static DataManager Data => Managers.mDataManager;
	protected static InGameUI Hud => Managers.mUIManager.inGameUI;
	protected static bool Shown(string name) => GameObject.Find(name);
	protected string Saved => File.ReadAllText(Path.Combine(save, "PopStarGameData"));
	protected static int Pieces => Host.Board().Sum(r => r.Count(c => c != '.'));
	protected static char Cell(int row, int col) => Host.Board()[GameManager.rowNum - 1 - row][col];
	protected static int Selected => Host.Board().Sum(r => r.Count(char.IsUpper));

	/// <summary>Presses Play and waits until the board is full and input is back.</summary>
	protected static void NewGame()
	{
		Host.Press("MainMenuUI.OnPlayButton");
		Host.Wait(4f);
	}

	/// <summary>The cells of the same-coloured group at a cell, read off the printed board.</summary>
	protected static List<(int row, int col)> Group(int row, int col)
	{
		char colour = char.ToLower(Cell(row, col));
		var found = new List<(int, int)> { (row, col) };
		for (int k = 0; k < found.Count; k++)
		{
			var (r, c) = found[k];
			foreach (var (nr, nc) in new[] { (r + 1, c), (r - 1, c), (r, c + 1), (r, c - 1) })
			{
				if (nr >= 0 && nr < 10 && nc >= 0 && nc < 10 && char.ToLower(Cell(nr, nc)) == colour && !found.Contains((nr, nc)))
					found.Add((nr, nc));
			}
		}
		return colour == '.' ? new List<(int, int)>() : found;
	}

	/// <summary>A cell of the largest (or smallest) group of two or more, or null when none is left.</summary>
	protected static (int row, int col)? FindGroup(bool largest)
	{
		var groups = Enumerable.Range(0, 100).Select(n => (n / 10, n % 10)).Select(c => (cell: c, size: Group(c.Item1, c.Item2).Count))
			.Where(g => g.size > 1).OrderBy(g => largest ? -g.size : g.size).ToList();
		return groups.Count == 0 ? null : groups[0].cell;
	}

	/// <summary>Clears a group and waits for its pieces to pop and the board to settle.</summary>
	protected static void Clear(int row, int col, bool twoClick)
	{
		int size = Group(row, col).Count;
		Host.Tap(row, col);
		if (twoClick) Host.Tap(row, col);
		Host.Wait(0.08f * size + 0.6f);
	}

	/// <summary>Plays the level in one-click mode until no group is left (a stuck board gives up), then waits out its end.</summary>
	protected static void PlayLevel(bool largestFirst, Action afterClear = null)
	{
		Host.Toggle();
		for (int moves = 0; moves < 100 && FindGroup(largestFirst) is (int row, int col); moves++)
		{
			Clear(row, col, false);
			afterClear?.Invoke();
		}
		Host.Wait(8f);
	}
}
