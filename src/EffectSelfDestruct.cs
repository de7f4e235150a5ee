/*
 * Destroys the spawned effect once its particle system's duration has elapsed.
 */
using UnityEngine;

public class EffectSelfDestruct : MonoBehaviour {

	void Start() {

		ParticleSystem particles = (ParticleSystem)gameObject.GetComponent("ParticleSystem");

		Destroy(gameObject, particles.duration);

	}

}
