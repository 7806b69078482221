/*
 * Pools the floating score text objects. The first instance becomes the static Instance, and Awake
 * pre-creates ten inactive copies under this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlyScores : MonoBehaviour {

	public static FlyScores Instance;

	public GameObject flyScore;

	private Queue<GameObject> flyScoreText = new Queue<GameObject>();

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		for (int i = 0; i < 10; i++)
		{
			var go = GameObject.Instantiate(flyScore, this.transform.position, Quaternion.identity);
			go.transform.parent = this.transform;
			go.transform.localScale = Vector3.one;
			go.SetActive(false);
			flyScoreText.Enqueue(go);
		}
	}

	public GameObject GetFlyScore()
	{
		if (flyScoreText.Count > 0)
		{
			return flyScoreText.Dequeue();
		}
		else
		{
			// When the pool is empty a new inactive copy is made. CoolFlyScore enqueues it like
			// any other, so the pool grows to peak demand.
			var go = GameObject.Instantiate(flyScore, this.transform.position, Quaternion.identity);
			go.SetActive(false);
			return go;
		}
	}

	public void CoolFlyScore(GameObject g)
	{
		g.SetActive(false);
		flyScoreText.Enqueue(g);
	}
}
