using UnityEngine;

public class AutoDestroyParticle : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Runs every frame until the particle system and its children have nothing left alive,
		// then removes the whole object.
		if (!GetComponent<ParticleSystem>().IsAlive())
		{
			Destroy(this.gameObject);
		}
	}
}
