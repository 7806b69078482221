/*
 * Store panel that slides in when enabled and offers a consumable purchase and a rewarded video
 * for free tools. On close it slides out and destroys itself. Results arrive through the purchaser
 * and ad manager events handled in InGameUI.
 */
using UnityEngine;

public class StoreUI : MonoBehaviour {
	private float orignPosY;

	public GameObject panel;

	public GameObject watchVideoBtn;

	// Use this for initialization
	void Start () {
		
		orignPosY = panel.transform.position.y;
	}

	void OnEnable()
	{
		// The video button appears only if the ad manager reports a loaded video at the moment the
		// panel opens.
		watchVideoBtn.SetActive(Managers.mAdverManager.isVideoLoaded);

		LeanTween.moveY (panel, 0.0f, 0.2f).setEase (LeanTweenType.easeOutBack).setOnComplete (()=>{

			Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emPanelOpen);
		});
	}

	void OnDisable()
	{
		Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emPanelClose);
	}

	public void OnBuyButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emButtonClick);

		Managers.mPurchaser.BuyConsumable ();
	}

	public void OnCloseButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emButtonClick);


		LeanTween.moveY (panel, orignPosY, 0.2f).setEase (LeanTweenType.easeInBack).setOnComplete (()=>{
			gameObject.SetActive(false);
			Destroy(gameObject);
		});

	}

	public void OnWatchVideoButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emButtonClick);

		// Hidden before the request so the same panel cannot start a second video.
		watchVideoBtn.SetActive (false);

		Managers.mAdverManager.ShowVideo (ActionId.emGetFreeTools);

	}
}
