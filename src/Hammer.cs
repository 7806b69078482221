/*
 * Hides the hammer when enabled; ShowHammer reveals it at a world position.
 */
using UnityEngine;

public class Hammer : MonoBehaviour {

	public GameObject hammer;

	private void OnEnable()
	{
		hammer.SetActive(false);
	}

	public void ShowHammer(Vector3 pos)
	{
		hammer.SetActive(true);
		hammer.transform.position = pos;
	}
	
}
