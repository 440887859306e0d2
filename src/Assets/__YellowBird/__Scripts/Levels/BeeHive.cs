/*
 * On each enable the hive returns to the height recorded in Awake and hangs kinematic. It falls
 * once the bird is within DropDelay of its x, and disables itself after the bird is 8 units past
 * it.
 */
using UnityEngine;
using System.Collections;

public class BeeHive : MonoBehaviour {

	public float DropDelay;
	private float StartY;

	void Awake () {
		StartY = transform.position.y;
	}

	void OnEnable () {
		//hang at default height
		transform.position = new Vector3 (transform.position.x, StartY, transform.position.z);
		rigidbody2D.isKinematic = true;
		rigidbody2D.velocity = Vector2.zero;
		StartCoroutine (Drop());
	}

	IEnumerator Drop () {
		while (Bird.xPosition < transform.position.x - DropDelay) {
			yield return null;
		}
		rigidbody2D.isKinematic = false;

		while (Bird.xPosition < transform.position.x + 8) {
			yield return null;
		}
		gameObject.SetActive (false);
	}
}
