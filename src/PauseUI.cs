/*
 * Slides the pause panel to y 0 with a back ease whenever it is enabled, and slides it back to the
 * height recorded in Start when closed. Home shows an interstitial ad, hides the panel after the
 * slide and returns to ReadyState. Continue only hides it, so InGameUI can reactivate the same
 * instance.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour {


	public GameObject panel;
	private float orignPosY;
	public Sprite[] audioSprite;
	// Use this for initialization
	void Start () {

		orignPosY = panel.transform.position.y;
	}

	void OnEnable()
	{
		LeanTween.moveY (panel, 0.0f, 0.2f).setEase (LeanTweenType.easeOutBack).setOnComplete (()=>{

			Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emPanelOpen);
		});
	}

	void OnDisable()
	{
		Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emPanelClose);
	}

	public void OnHomeButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emButtonClick);

		Managers.mAdverManager.ShowInterstitial ();

		LeanTween.moveY (panel, orignPosY, 0.2f).setEase (LeanTweenType.easeInBack).setOnComplete (()=>{

			gameObject.SetActive(false);

			Managers.mStateManager.SetState(typeof(ReadyState));
		});


	}

	public void OnContinueButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emButtonClick);

		LeanTween.moveY (panel, orignPosY, 0.2f).setEase (LeanTweenType.easeInBack).setOnComplete (()=>{
			
			gameObject.SetActive(false);
		});


	}
}
