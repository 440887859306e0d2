/*
 * Reset places the snake 3 units above the given y and restarts Attack. Attack plays the snake
 * sound once Bird is within 9 units. Within 0.5 units, it hides the tongue for 0.8 s and triggers
 * the attack animation. The snake deactivates 8 units after Bird passes.
 */
using UnityEngine;
using System.Collections;

public class Snake : MonoBehaviour {

	public GameObject Tongue;
	private AudioSource snakeSound;
	private Animator anim;

	void Awake() {
		anim = GetComponent<Animator> ();
		snakeSound = GetComponent<AudioSource> ();
	}

	public void Reset(float yPosition) {
			Tongue.renderer.enabled = true;
			// Stopping first keeps an earlier Attack from running alongside the new one.
			StopAllCoroutines();
			transform.localPosition = new Vector3(-0.58f, yPosition + 3.0f, 0);
			StartCoroutine (Attack());

			renderer.enabled = true;//initial reset
	}

	IEnumerator Attack () {
		while (Bird.xPosition < (transform.position.x - 9)) {
			yield return null;
		}
		snakeSound.Play ();

		while (Bird.xPosition < transform.position.x - 0.5f) {
			yield return null;
		}
		snakeSound.Stop ();
		SoundManager.current.PlaySnakeAttackSound();
		Tongue.renderer.enabled = false;
		anim.SetTrigger ("attack");
		yield return new WaitForSeconds(0.8f);

		snakeSound.Play ();
		Tongue.renderer.enabled = true;

		while (Bird.xPosition < transform.position.x + 8) {
			yield return null;
		}
		snakeSound.Stop ();
		gameObject.SetActive (false);

		yield return null;
	}
}
