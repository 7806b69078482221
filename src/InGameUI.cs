/*
 * Drives the in-game HUD. It copies score, level, target and skill counts from the game and data
 * managers into Text fields. It plays LeanTween animations for level start, level completion, the
 * end-of-level reward, floating per-star scores and combo totals. Several animations end by
 * handing control back to the game manager, starting its star-grid or leftover-star coroutines
 * once the visuals finish. The skill buttons check input permission and stock, open the store when
 * a count is zero, and otherwise switch the skill manager to the chosen skill. Purchase and
 * rewarded-video events, subscribed while enabled, top up skill counts and show a reward panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameUI : MonoBehaviour {

	public Text currentScoreText;
	public Text midLevelText;
	public Text midTargetText;
	public Text topLevelLabel;
	public Text topTargetLabel;
	public Text leaveStarCountText;
	public Text rewardNumText;

	public GameObject levelMessageLabel;
	public GameObject rewardLabel;
	public GameObject passImage;
	public GameObject completeTag;
	public Text getScoreTotal;
	public Text tipsText;
	public GameObject tipsLabel;

	/// <summary>
	/// These positions are captured right before each animation so the moved object can be snapped
	/// back afterwards; getScoreAllLabelPos is taken once in Start and reused by every combo popup.
	/// </summary>
	private Vector2 preLevelMessageLabelPos;
	private Vector2 endLabelPos;
	private Vector2 passImagePos;
	private Vector3 getScoreAllLabelPos;

	/// <summary>
	/// ShowGetScoreTotal picks from these combo labels: indexes 0 to 3 match the exact totals 20,
	/// 45, 80 and 125, and index 4 matches any total of 180 or more.
	/// </summary>
	static string[] TIPS = {"NICE!", "GOOD!", "COOL!", "GREAT!", "PERFECT!"};

	//skill
	public Brush brush;
	public Hammer hammer;
	public Text hammerCountText;
	public Text exchangeCountText;
	public Text brushCountText;

	public GameObject tornado;

	void OnEnable()
	{
		Managers.mAdverManager.ShowBanner ();

		UpdateText ();
		UpdateSkillCountText ();

		SetCompleteVisible(false);
		passImage.SetActive (false);
		tipsLabel.SetActive (false);

		// These subscriptions are paired with the removals in OnDisable, so a disabled HUD gets no
		// purchase or video callbacks and is not subscribed twice when re-enabled.
		Purchaser.OnBuyResult += OnBuyResult;
		AdverManager.OnVideoComplete += OnVideoComplete;
	}

	void OnDisable()
	{
		Managers.mAdverManager.HideBanner ();

		Purchaser.OnBuyResult -= OnBuyResult;
		AdverManager.OnVideoComplete -= OnVideoComplete;
	}

	// Use this for initialization
	void Start () {
		// Recorded once; every ShowGetScoreTotal call puts the tips label back here before
		// animating it 0.3 below and then 0.3 above this point.
		getScoreAllLabelPos = tipsLabel.transform.position;
	}
	
	public void UpdateText()
	{
		currentScoreText.text = Managers.mGameManager.CurrentScore.ToString ();
		midLevelText.text = Managers.mGameManager.CurrentLevel.ToString ();
		midTargetText.text = Managers.mGameManager.TargetScore.ToString ();
		topLevelLabel.text = Managers.mGameManager.CurrentLevel.ToString ();
		topTargetLabel.text = Managers.mGameManager.TargetScore.ToString ();
	}

	public void UpdateSkillCountText()
	{
		hammerCountText.text = Managers.mDataManager.hammerCount.ToString ();
		brushCountText.text = Managers.mDataManager.brushCount.ToString ();
		exchangeCountText.text = Managers.mDataManager.exchangeCount.ToString ();
	}

	public void ShowLevelMessage()
	{
		// The resting position is read first so the sequence can restore it. With a resting x of
		// 800 the label slides to 0 in 0.5 s, pauses 0.3 s, exits to -800, then snaps back to 800;
		// only then does the game manager's star grid coroutine start.
		preLevelMessageLabelPos = levelMessageLabel.transform.localPosition;
			
		LeanTween.delayedCall (0.2f, () =>{
			Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emGameStart);
			LeanTween.moveX(levelMessageLabel.GetComponent<RectTransform>(),Vector3.zero.x, 0.5f).setEase(LeanTweenType.easeOutQuart).setOnComplete(()=> {
					LeanTween.moveX(levelMessageLabel.GetComponent<RectTransform>(), - preLevelMessageLabelPos.x,0.3f).setDelay(0.3f).setEase(LeanTweenType.easeOutQuart).setOnComplete(() =>{
						levelMessageLabel.transform.localPosition = preLevelMessageLabelPos;
						StartCoroutine(Managers.mGameManager.InitStarsMatrix(0.001f));
					});
			});
		});
	}

	public void ShowLevelCompleteTips()
	{
		// Remembered so the badge can be put back after it flies to completeTag.
		passImagePos = passImage.transform.position;

		Instantiate (Resources.Load<GameObject> ("Prefabs/Lihua"));

		Managers.mAudioManager.PlayAudioEffect (AudioEffectType.emApplause);

		// A near-instant scale and fade make the badge 0.1 size and invisible before it is
		// activated, so its first visible frame is the start of the grow.
		LeanTween.scale (passImage, new Vector3 (0.1f, 0.1f, 1.0f),0.01f);
		LeanTween.alpha (passImage, 0.0f, 0.01f);

		LeanTween.delayedCall (0.01f, () => {
				passImage.SetActive(true);
				LeanTween.alpha(passImage, 1.0f, 0.4f);
				LeanTween.scale(passImage, new Vector3 (2.0f, 2.0f, 1.0f), 0.4f);
				// Timeline: after 0.01 s the badge fades in, grows to 2x and drops 0.6 units over
				// 0.4 s, then holds for 1 s. It then spends 0.4 s flying to completeTag while
				// shrinking and fading. At about 1.8 s it is reset and hidden, and the complete
				// tag is shown.
				LeanTween.moveY(passImage, passImagePos.y - 0.6f, 0.4f).setEase(LeanTweenType.easeOutBack).setOnComplete(()=> {

						LeanTween.delayedCall(1.0f, ()=>{
							LeanTween.move(passImage,completeTag.transform, 0.4f);
							LeanTween.scale(passImage, new Vector3 (0.1f, 0.1f, 1.0f), 0.4f);
							LeanTween.alpha(passImage, 0.0f, 0.4f).setOnComplete(()=>{
								passImage.transform.position = passImagePos;
								passImage.SetActive(false);

								SetCompleteVisible(true);
							});
						});
				});
		});
	}

	public void ShowRewardLabel(int leaveCount, int rewardScore)
	{
		Managers.mAudioManager.PlayAudioEffect (AudioEffectType.emGameBalance);

		// Follows the level message pattern: slide in to x 0, hold 0.3 s, slide out to the negated
		// start x, then restore. 0.1 s later the game manager's DeleteLeaveStar coroutine runs, so
		// clearing the leftover stars waits for the banner.
		endLabelPos = rewardLabel.transform.localPosition;

		leaveStarCountText.text = leaveCount.ToString ();
		rewardNumText.text = rewardScore.ToString ();

		LeanTween.moveX(rewardLabel.GetComponent<RectTransform>(),Vector3.zero.x, 0.5f).setEase(LeanTweenType.easeOutQuart).setOnComplete(()=> {
			LeanTween.moveX(rewardLabel.GetComponent<RectTransform>(), - endLabelPos.x,0.3f).setEase(LeanTweenType.easeOutQuart).setDelay(0.3f).setOnComplete(() =>{
				rewardLabel.transform.localPosition = endLabelPos;

				LeanTween.delayedCall(0.1f, () => {

					StartCoroutine(Managers.mGameManager.DeleteLeaveStar());
				});
			});
		});
	}

	public void SetCompleteVisible(bool visible)
	{
		completeTag.SetActive (visible);
	}

	public void ShowGetScore(int score, Vector3 pos)
	{
		// Takes a pooled score label from FlyScores; the final callback returns it with
		// CoolFlyScore once its 0.6 s animation ends.
		GameObject flyScoreObj = FlyScores.Instance.GetFlyScore ();
		flyScoreObj.SetActive (true);

		Text text = flyScoreObj.GetComponent<Text> ();
		text.text = score.ToString ();

		flyScoreObj.transform.position = pos;

		LeanTween.alpha (flyScoreObj.GetComponent<RectTransform>(), 1.0f, 0.2f);
		// The second rise reads the position when the first one completes, so the label climbs 0.5
		// and then another 0.5. It fades in during the first 0.2 s and fades out during the last
		// 0.2 s, after a 0.2 s hold.
		LeanTween.moveY (flyScoreObj, flyScoreObj.transform.position.y + 0.5f, 0.2f).setOnComplete(()=>{
			LeanTween.moveY(flyScoreObj, flyScoreObj.transform.position.y + 0.5f,0.2f).setDelay(0.2f);
			LeanTween.alpha(flyScoreObj.GetComponent<RectTransform>(), 0.0f, 0.2f).setDelay(0.2f).setOnComplete(()=>{
				FlyScores.Instance.CoolFlyScore(flyScoreObj);
			});
		});
	}

	public void ShowGetScoreTotal(int score)
	{
		Managers.mAudioManager.PlayComboEffect (score);

		tipsLabel.SetActive (true);
		tipsLabel.transform.position = getScoreAllLabelPos;

		getScoreTotal.text = score.ToString ();

		// Only the listed totals change the wording; any other total below 180, such as 30, leaves
		// tipsText showing whatever it held before.
		if (score == 20) {
			tipsText.text = TIPS [0];
		} else if (score == 45) {
			tipsText.text = TIPS [1];
		} else if (score == 80) {
			tipsText.text = TIPS [2];
		} else if (score == 125) {
			tipsText.text = TIPS [3];
		} else if (score >= 180) {
			tipsText.text = TIPS [4];
		}

		// The stored score rises at once, but the HUD number scrolls from preScore to preScore +
		// score only after the popup's roughly 0.61 s animation. For example, a 45-point combo
		// from 100 counts the text from 100 to 145 over 0.3 s.
		int preScore = Managers.mGameManager.CurrentScore;
		Managers.mGameManager.CurrentScore += score;


		LeanTween.alpha (tipsLabel, 0.0f, 0.01f);
		LeanTween.delayedCall (0.01f, () => {
			LeanTween.alpha(tipsLabel, 1.0f, 0.2f);
			LeanTween.moveY(tipsLabel, getScoreAllLabelPos.y - 0.3f, 0.2f).setOnComplete(()=>{
				LeanTween.delayedCall(0.2f, () =>{
					LeanTween.moveY(tipsLabel, getScoreAllLabelPos.y + 0.3f,0.2f);
					LeanTween.alpha(tipsLabel, 0.0f, 0.2f).setOnComplete(()=>{
						tipsLabel.SetActive(false);

						ScrollCurrentScoreText(preScore, preScore + score, 0.3f);
					});
				});
			});
		});
	}
		
	/// <summary>
	/// Tweens a float from from to to and shows it truncated to an integer on each update. The
	/// completion callback writes CurrentScore itself, so the final text matches the manager even
	/// if the last tween value was fractional or the score changed in the meantime.
	/// </summary>
	public void ScrollCurrentScoreText(int from, int to ,float time)
	{
		LeanTween.value (from, to, time)
			.setOnUpdate((float val) => {
				currentScoreText.text = ((int)val).ToString ();
			})
			.setOnComplete(()=>{
				currentScoreText.text = Managers.mGameManager.CurrentScore.ToString ();
			});
	}

	public void OnPauseButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emButtonClick);

		// The pause panel is created once from Resources, parented to the object named Canvas with
		// its local layout kept, and stored on the UI manager; later presses only reactivate that
		// instance.
		if (Managers.mUIManager.pauseUI == null) {
			Managers.mUIManager.pauseUI = Instantiate (Resources.Load<PauseUI>("Prefabs/PauseUI"));
			Managers.mUIManager.pauseUI.transform.SetParent (GameObject.Find ("Canvas").transform, false);
		}


		if (Managers.mUIManager.pauseUI != null) {
			Managers.mUIManager.pauseUI.gameObject.SetActive (true);
		}
	}

	public void ShowBrush(Vector3 pos, int colorId)
	{
		brush.gameObject.SetActive (true);

		brush.ShowBrush (pos, colorId);
	}

	public void HideBrush()
	{
		brush.gameObject.SetActive (false);
	}

	public void ShowHammer(Vector3 pos)
	{
		hammer.gameObject.SetActive (true);

		hammer.ShowHammer(pos);
	}

	public void HideHammer()
	{
		hammer.gameObject.SetActive (false);
	}

	public void OnHammerButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}


		Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emButtonClick);

		// A count of zero or less opens the store instead of using the skill.
		if (Managers.mDataManager.hammerCount <= 0) {
			ShowStorePanel();

			return;
		} 

		// Pressing hammer while hammer is already active does nothing; any other active skill is
		// deactivated first. The hammer starts on a random star together with the stars around it.
		if (Managers.mSkillManager.isSkillActivate) {
			if (Managers.mSkillManager.activateSkill != emSkillType.hammerSkill) {
				Managers.mSkillManager.DeactivateSkill (Managers.mSkillManager.activateSkill);

				GameObject star = Managers.mGameManager.GetARandomStar();
				Managers.mGameManager.GetAroundStars(star);

				Managers.mSkillManager.ActivateSkill(emSkillType.hammerSkill, star);
			} 
		} else {
			GameObject star = Managers.mGameManager.GetARandomStar();
			Managers.mGameManager.GetAroundStars(star);

			Managers.mSkillManager.ActivateSkill(emSkillType.hammerSkill, star);
		}
	}

	public void OnExchangeButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emButtonClick);

		if (Managers.mDataManager.exchangeCount <= 0) {
			ShowStorePanel();

			return;
		}

		// Input stays blocked after this; the final callback in ShowTornado is the only place in
		// this class that sets canInput back to true.
		Managers.mInputManager.canInput = false;
	
		if (Managers.mSkillManager.isSkillActivate) {
			Managers.mSkillManager.DeactivateSkill (Managers.mSkillManager.activateSkill);

			Managers.mSkillManager.ActivateSkill(emSkillType.exchangeSkill, null);
		} else {

			Managers.mSkillManager.ActivateSkill(emSkillType.exchangeSkill, null);
		}
	}

	public void OnBrushButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emButtonClick);

		if (Managers.mDataManager.brushCount <= 0) {
			ShowStorePanel();
			return;
		}


		// The switching rule is the same as for the hammer: nothing happens when brush is already
		// active. Only when no skill was active is the previous selection cleared before the
		// random star is added, leaving that single star selected.
		if (Managers.mSkillManager.isSkillActivate) {
			if (Managers.mSkillManager.activateSkill != emSkillType.brushSkill) {

				Managers.mSkillManager.DeactivateSkill (Managers.mSkillManager.activateSkill);

				GameObject star = Managers.mGameManager.GetARandomStar ();

				Managers.mGameManager.AddOneStarToSelectList (star);

				Managers.mSkillManager.ActivateSkill (emSkillType.brushSkill, star);
			} 
		} else {
			GameObject star = Managers.mGameManager.GetARandomStar ();

			Managers.mGameManager.UnlightSelectStarsAndClear ();

			Managers.mGameManager.AddOneStarToSelectList (star);

			Managers.mSkillManager.ActivateSkill (emSkillType.brushSkill, star);
		}
	}

	public void ShowTornado(float duration)
	{
		tornado.SetActive (true);

		tornado.transform.localPosition = Vector3.zero;
			
		// The tornado starts small at the centre. The 0.02 s delay on the following tweens lets
		// the near-instant fade to zero apply first. With duration 1 it grows to 2x and turns 180
		// degrees over 1 s, fading in for 0.5 s and out for 0.5 s.
		tornado.transform.localScale = new Vector3 (0.1f, 0.1f, 1.0f);

		LeanTween.alpha (tornado, 0.0f, 0.001f);

		LeanTween.scale (tornado, new Vector3 (2.0f, 2.0f, 1f), duration).setDelay (0.02f);
		LeanTween.rotate (tornado, new Vector3 (0.0f, 0.0f, 180.0f), duration).setDelay (0.02f);
		LeanTween.alpha (tornado, 1.0f, duration / 2.0f).setDelay(0.02f).setOnComplete(()=> {
			LeanTween.alpha(tornado, 0.0f, duration / 2.0f).setOnComplete(()=>{
				tornado.SetActive(false);

				// The rotation is reset so the next call turns from 0 again, and input is
				// re-enabled, ending the block set by OnExchangeButton.
				tornado.transform.localEulerAngles = Vector3.zero;

				Managers.mInputManager.canInput = true;
			});
		});



	}

	public void ShowStorePanel()
	{
		// Each call creates a new store panel under Canvas; StoreUI destroys its own instance when
		// closed.
		GameObject storepanel = (GameObject)Instantiate (Resources.Load ("Prefabs/StorePanel"));
		storepanel.transform.SetParent (GameObject.Find ("Canvas").transform, false);
		storepanel.SetActive (true);
		
	}

	public void OnBuyResult(bool result)
	{
		// A successful purchase grants 10 of each skill, matching the 10, 10, 10 shown by the
		// reward panel; a failed result changes nothing.
		if (result) {
			ShowSkuPanel skuPanel = Instantiate (Resources.Load<ShowSkuPanel> ("Prefabs/ShowSkuPanel"));
			skuPanel.transform.SetParent (GameObject.Find ("Canvas").transform, false);
			skuPanel.ShowEffect (10, 10, 10);


			Managers.mDataManager.hammerCount += 10;
			Managers.mDataManager.brushCount += 10;
			Managers.mDataManager.exchangeCount += 10;

			UpdateSkillCountText ();
		}
	}

	public void OnVideoComplete(ActionId id)
	{
		// A free-tools video grants one of each skill. The continue video sets IsContinue before
		// switching to PlayState, so the flag is already set when that state starts.
		if (id == ActionId.emGetFreeTools) {
			ShowSkuPanel skuPanel = Instantiate (Resources.Load<ShowSkuPanel> ("Prefabs/ShowSkuPanel"));
			skuPanel.transform.SetParent (GameObject.Find ("Canvas").transform, false);
			skuPanel.ShowEffect (1, 1, 1);

			Managers.mDataManager.hammerCount ++;
			Managers.mDataManager.brushCount  ++;
			Managers.mDataManager.exchangeCount  ++;

			UpdateSkillCountText ();
		}

		else if (id == ActionId.emContinueGame) {
			Managers.mGameManager.IsContinue = true;
			Managers.mStateManager.SetState (typeof(PlayState));
		}
	}

	public void OnGiftButton()
	{
		if (!Managers.mInputManager.canInput) {
			return;
		}

		ShowStorePanel ();
	}
}
