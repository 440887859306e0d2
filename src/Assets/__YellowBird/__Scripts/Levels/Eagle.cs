/*
 * Attack moves the eagle to x −100 and restarts its swoop. When the bird passes the given offset,
 * and after the delay, a warning appears at the bird's current height. The eagle then enters
 * StartDistance ahead and flies left at Speed until it is 10 units behind the bird, then disables
 * itself.
 */
using UnityEngine;
using System.Collections;

public class Eagle : MonoBehaviour {

	public float Speed = 12;
	public float StartDistance = 20;

	public void Attack (float x, float delay) {
		StopAllCoroutines();
		transform.position = new Vector3 (-100, transform.position.y, transform.position.z);
		StartCoroutine (Swoop(Bird.xPosition + x, delay));
	}

	IEnumerator Swoop (float attackX, float delay) {
		while (Bird.xPosition < attackX) {
			yield return null;
		}
		yield return new WaitForSeconds(delay);

		//warn at the bird's height, then fly in across it
		float y = GameManager.getInstance().BirdRef.transform.position.y;
		PoolManager.getInstance().GetWarningSign().Show(y);
		transform.position = new Vector3 (Bird.xPosition + StartDistance, y, transform.position.z);
		// The height is fixed when the swoop begins, so a bird that moves away from it escapes.
		while (transform.position.x > Bird.xPosition - 10) {
			transform.position = new Vector3 (transform.position.x - Speed * Time.deltaTime, y, transform.position.z);
			yield return null;
		}
		gameObject.SetActive (false);
	}
}
