/*
 * Save-file record. The defaults mark a first game with sound on and no tools, so DataManager's
 * InitGameData seeds the starting tools. ToString leaves out isFirstGame.
 */
using UnityEngine;

[SerializeField]
public class GameData {

	[HideInInspector]
	public int highScore;

	[HideInInspector]
	public int hammerCount;

	[HideInInspector]
	public int brushCount;

	[HideInInspector]
	public int exchangeCount;

	[HideInInspector]
	public bool isFirstGame;

	[HideInInspector]
	public bool isAudioEnabled;

	public GameData() {
		highScore = 0;
		brushCount = 0;
		exchangeCount = 0;
		hammerCount = 0;
		isFirstGame = true;
		isAudioEnabled = true;
	}

	public override string ToString()
	{
		return string.Format("[GameData] highScore:{0}; brushCount:{1}; exchangeCount:{2}; hammerCount:{3}; isAudioEnabled:{4}", highScore, brushCount, exchangeCount, hammerCount, isAudioEnabled);
	}
}
