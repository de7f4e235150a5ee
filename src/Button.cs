/*
 * Runs when this object's collider is clicked. It plays the target's "attack" animation with
 * "idle" queued after it. After 0.4 seconds it spawns the effect near the target and adds a
 * self-destruct component to it.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour {

	public Transform effectToPlay;
	public Transform objectToAnimate;

	void OnMouseDown() {

		StartCoroutine(PlayEffect());

	}

	IEnumerator PlayEffect() {

		objectToAnimate.GetComponent<Animation>().Play("attack");
		objectToAnimate.GetComponent<Animation>().PlayQueued("idle");

		yield return new WaitForSeconds(0.4f);

		//Place the effect in front of the ship.
		float distance = -10f;
		// TransformPoint applies the target's position, rotation and scale, so this point lies 10
		// local units behind its forward axis before the world-space shifts below.
		Vector3 effectPos = objectToAnimate.TransformPoint(Vector3.forward * distance);
		effectPos.y += 1.2f;
		effectPos.x -= 1.5f;

		Transform effect = Instantiate(effectToPlay, effectPos, Quaternion.identity);
		effect.gameObject.AddComponent<EffectSelfDestruct>();

	}

}
