/*
 * Handles the main menu buttons. Each one ignores presses while input is blocked and plays a
 * click. It then starts play, requests a rewarded video to continue, opens sharing, shows the
 * leaderboard or quits. The banner ad is shown while the menu is enabled.
 */
using UnityEngine;

public class MainMenuUI : MonoBehaviour {


	void OnEnable()
	{
		Managers.mAdverManager.ShowBanner ();
	}

	void OnDisable()
	{
		Managers.mAdverManager.HideBanner ();
	}

	public void OnPlayButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emButtonClick);

		Managers.mStateManager.SetState (typeof(PlayState));
	}

	public void OnContinueButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect (AudioEffectType.emButtonClick);

		// Continuing happens only through the video result; the emContinueGame case is handled in
		// InGameUI.OnVideoComplete.
		Managers.mAdverManager.ShowVideo (ActionId.emContinueGame);
	}

	public void OnShareButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect (AudioEffectType.emButtonClick);

		LSUtils.CallShareApp ();
	}

	public void OnRankingButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect (AudioEffectType.emButtonClick);

		GGPlayGamesWrapper.ShowLeaderboardUI ();
	}


	public void OnExitButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect (AudioEffectType.emButtonClick);

		Application.Quit ();
	}
}
