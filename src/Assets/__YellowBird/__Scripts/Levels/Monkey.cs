/*
 * Each Reset places the monkey by its trunk half and returns the coconut to its held spot. Once
 * the bird is within ThrowDistance, and after the delay, the coconut is released leftward at
 * ThrowSpeed with sounds. The monkey disables itself once the bird is 8 units past it.
 */
using UnityEngine;
using System.Collections;

public class Monkey : MonoBehaviour {

	public GameObject Coconut;
	public float ThrowDistance = 6;
	public float ThrowSpeed = 4;
	private Vector3 CoconutPosition;

	void Awake () {
		CoconutPosition = Coconut.transform.localPosition;
	}

	public void Reset (float delay) {
		StopAllCoroutines();
		//hang below the top trunk, or sit on the bottom one
		if (transform.parent.name == "Top") {
			transform.localPosition = new Vector3(-0.6f, -3.6f, 0);
		} else {
			transform.localPosition = new Vector3(-0.6f, 3.6f, 0);
		}
		Coconut.transform.localPosition = CoconutPosition;
		Coconut.rigidbody2D.isKinematic = true;
		Coconut.rigidbody2D.velocity = Vector2.zero;
		StartCoroutine (Throw(delay));
	}

	IEnumerator Throw (float delay) {
		while (Bird.xPosition < transform.position.x - ThrowDistance) {
			yield return null;
		}
		yield return new WaitForSeconds(delay);
		SoundManager.current.PlayMonkeyLaugh();
		SoundManager.current.PlayCoconutSound();
		Coconut.rigidbody2D.isKinematic = false;
		Coconut.rigidbody2D.velocity = new Vector2(-ThrowSpeed, 0);

		while (Bird.xPosition < transform.position.x + 8) {
			yield return null;
		}
		gameObject.SetActive (false);
	}
}
