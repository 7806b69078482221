// The host's commands: touches on board cells, button presses by name, the click-mode toggle, waiting,
// and the screen printed as text.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	static readonly string[] panels = { "MainMenuUI", "InGameUI", "PauseUI", "StorePanel", "ShowSkuPanel", "Hammer", "Brush", "ColourPanel", "Tornado", "PassImage", "CompleteTag", "Lihua", "WatchVideo" };

	/// <summary>Touches the centre of a board cell (row 0 at the bottom) for one frame.</summary>
	public static void Tap(int row, int col)
	{
		Input.Feed(Camera.main.WorldToScreenPoint(Managers.mGameManager.getPositionByIndex(row, col)));
		Engine.Step();
	}

	/// <summary>Presses a button of the scene: an On...Button handler of an active component, or the sound button;
	/// the argument is a number.</summary>
	public static void Press(string handler, string argument = null)
	{
		string[] parts = handler.Split('.');
		if (parts.Length != 2 || !(parts[1].StartsWith("On") && parts[1].EndsWith("Button") || handler == "AudioManager.ChangeAudioStatus"))
			throw new ArgumentException("no button calls " + handler);
		Component target = UnityEngine.Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == parts[0])
			?? throw new ArgumentException("no active " + parts[0]);
		var method = target.GetType().GetMethod(parts[1]) ?? throw new ArgumentException("no handler " + handler);
		object[] args = method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType)).ToArray();
		Engine.Guard(() => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null));
		Engine.Step();
	}

	public static void Toggle()
	{
		Toggle toggle = GameObject.Find("ClickMode").GetComponent<Toggle>();
		toggle.isOn = !toggle.isOn;
		Managers.mGameManager.ClickModeClicked(toggle.gameObject);
		Engine.Step();
	}

	public static void Wait(float seconds) => Engine.Run(seconds);

	/// <summary>The board as 10 rows, top first: a letter a colour, capital when selected, '.' empty.</summary>
	public static string[] Board()
	{
		var rows = Enumerable.Range(0, GameManager.rowNum).Select(_ => new string('.', GameManager.colNum).ToCharArray()).ToArray();
		foreach (Star s in UnityEngine.Object.FindObjectsOfType<Star>())
		{
			char c = ((emStarColor)s.color).ToString()[0];
			rows[GameManager.rowNum - 1 - s.index_i][s.index_j] = s.selected ? char.ToUpper(c) : c;
		}
		return rows.Select(r => new string(r)).ToArray();
	}

	public static string Screen()
	{
		var text = new StringBuilder();
		text.AppendLine("panels: " + string.Join(" ", panels.Where(n => GameObject.Find(n))));
		InGameUI hud = Managers.mUIManager.inGameUI;
		if (hud.gameObject.activeInHierarchy)
		{
			text.AppendLine($"score {hud.currentScoreText.text}  level {hud.topLevelLabel.text}  target {hud.topTargetLabel.text}  " +
				$"hammer {hud.hammerCountText.text}  brush {hud.brushCountText.text}  exchange {hud.exchangeCountText.text}" +
				(hud.tipsLabel.activeInHierarchy ? "  " + hud.tipsText.text : ""));
			if (hud.rewardLabel.transform.localPosition.x != SceneBuilder.offScreen)
				text.AppendLine($"reward: {hud.leaveStarCountText.text} left +{hud.rewardNumText.text}");
		}
		text.AppendLine($"best {Managers.mDataManager.historyHighestScore}  music {(Managers.mAudioManager.musicAudioSource.isPlaying ? "on" : "off")}" +
			$"  input {(Managers.mInputManager.canInput ? "on" : "off")}");
		foreach (string row in Board()) text.AppendLine(row);
		return text.ToString();
	}
}
