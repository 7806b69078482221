/*
 * Plays a reward reveal for granted skill items and then destroys itself. Start resets the three
 * item icons to the centre, hidden, with +0 counts, leaving only the gift visible. ShowEffect,
 * called right after the panel is instantiated, chains LeanTween steps. These shake the gift,
 * write the real counts, burst the gift, pop the icons out and fade the panel away.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowSkuPanel : MonoBehaviour {


	public GameObject hammer;
	public GameObject brush;
	public GameObject exchange;

	public Text hammerCountText;
	public Text exchangeCountText;
	public Text brushCountText;

	public GameObject gift;

	public GameObject light;
	// Use this for initialization


	void Start () {
		hammerCountText.text = "+0";
		exchangeCountText.text = "+0";
		brushCountText.text = "+0";

		hammer.transform.localPosition = Vector3.zero;
		brush.transform.localPosition = Vector3.zero;
		exchange.transform.localPosition = Vector3.zero;

		hammer.SetActive (false);
		brush.SetActive (false);
		exchange.SetActive (false);
		light.SetActive (false);
		gift.SetActive (true);
}
	
	public void ShowEffect(int hammerCount, int brushCount, int exchangeCount)
	{
		// The gift is tilted to -5 degrees, then ping-pongs to +5 in 0.06 s swings. The counts are
		// written only after this shake, so Start, which runs before the first frame, cannot
		// overwrite them with +0.
		LeanTween.rotateZ (gift, -5.0f, .001f);
		LeanTween.delayedCall (0.001f, () => {
			LeanTween.rotateZ(gift, 5.0f, 0.06f).setLoopPingPong(8).setOnComplete(()=> {
					gift.transform.localEulerAngles = Vector3.zero;

					hammerCountText.text = "+" + hammerCount.ToString ();
					brushCountText.text = "+" + brushCount.ToString ();
					exchangeCountText.text = "+" + exchangeCount.ToString ();

					LeanTween.scaleY(gift,1.3f, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(()=>{
							gift.SetActive(false);

							hammer.SetActive(true);
							brush.SetActive(true);
							exchange.SetActive(true);

							LeanTween.scale(hammer, new Vector3(0.1f, 0.1f, 1.0f), 0.001f);
							LeanTween.scale(brush, new Vector3(0.1f, 0.1f, 1.0f), 0.001f);
							LeanTween.scale(exchange, new Vector3(0.1f, 0.1f, 1.0f), 0.001f);

							LeanTween.delayedCall(0.001f, ()=>{
									LeanTween.scale(hammer, new Vector3(1.0f, 1.0f, 1.0f), 0.4f);
									LeanTween.scale(brush, new Vector3(1.0f, 1.0f, 1.0f), 0.4f);
									LeanTween.scale(exchange, new Vector3(1.0f, 1.0f, 1.0f), 0.4f);

									Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emButtonClick);

									// Each icon grows from 0.1 to full size while rising to y 1
									// and spreading to x -1, 0 or 1, then drops to y 0 over
									// another 0.4 s. The landing sound and light follow, and after
									// a 2 s hold the panel fades for 0.3 s and is destroyed.
									LeanTween.move(hammer, new Vector2(-1.0f, 1.0f), 0.4f).setEase(LeanTweenType.easeOutQuart);
									LeanTween.move(brush, new Vector2(1.0f, 1.0f), 0.4f).setEase(LeanTweenType.easeOutQuart);
									LeanTween.move(exchange, new Vector2(0.0f, 1.0f), 0.4f).setEase(LeanTweenType.easeOutQuart).setOnComplete(()=>{

											LeanTween.move(hammer, new Vector2(-1.0f, 0.0f), 0.4f).setEase(LeanTweenType.easeInQuart);
											LeanTween.move(brush, new Vector2(1.0f, 0.0f), 0.4f).setEase(LeanTweenType.easeInQuart);
											LeanTween.move(exchange, new Vector2(0.0f, 0.0f), 0.4f).setEase(LeanTweenType.easeInQuart).setOnComplete(()=>{
													Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emBlockLanding);
													light.SetActive(true);

													LeanTween.alpha(gameObject.GetComponent<RectTransform>(), 0.0f, 0.3f).setDelay(2.0f).setOnComplete(()=>{
														Destroy(gameObject);
													});

											});

									});

							});
					});
			});
		});

	}


}
