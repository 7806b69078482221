// The host's commands: touches on board cells, button presses by name, the click-mode toggle, waiting,
// and the screen printed as text.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	static readonly string[] panels = { "MainMenuUI", "InGameUI", "PauseUI", "StorePanel", "ShowSkuPanel", "Hammer", "Brush", "ColourPanel", "Tornado", "PassImage", "CompleteTag", "Lihua" };

	/// <summary>Touches the centre of a board cell (row 0 at the bottom) for one frame.</summary>
	public static void Tap(int row, int col)
	{
		Input.Feed(Camera.main.WorldToScreenPoint(Managers.mGameManager.getPositionByIndex(row, col)));
		Engine.Step();
	}

	/// <summary>Calls a public handler on the active component, as a UI button does; the argument is a number or a scene object's name.</summary>
	public static void Press(string handler, string argument = null)
	{
		string[] parts = handler.Split('.');
		Component target = UnityEngine.Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == parts[0])
			?? throw new ArgumentException("no active " + parts[0]);
		var method = target.GetType().GetMethod(parts[1]) ?? throw new ArgumentException("no handler " + handler);
		object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(GameObject)
			? GameObject.Find(argument) : Convert.ChangeType(argument, p.ParameterType)).ToArray();
		method.Invoke(target, args);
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
		}
		text.AppendLine($"best {Managers.mDataManager.historyHighestScore}  music {(Managers.mAudioManager.musicAudioSource.isPlaying ? "on" : "off")}" +
			$"  input {(Managers.mInputManager.canInput ? "on" : "off")}");
		foreach (string row in Board()) text.AppendLine(row);
		return text.ToString();
	}
}
