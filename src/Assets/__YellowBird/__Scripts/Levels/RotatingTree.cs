/*
 * Spins the object, and spins BackGear the opposite way at twice the rate. A coroutine bobs the
 * object up and down around the y it had when it was enabled. Once Bird.xPosition is more than 12
 * units past the object, it stops the bobbing and deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class RotatingTree : MonoBehaviour {
	public GameObject BackGear;
	private float defaultY;
	public float amount = 10.0f;
	private float MoveSpeed = 0.5f;


	void OnEnable() {
		transform.rotation = Quaternion.Euler (new Vector3(0,0,0));
		defaultY = transform.position.y;
		StartCoroutine(MoveUpDown());
	}

	void Update () {
		transform.Rotate (new Vector3(0,0,amount * Time.deltaTime));
		BackGear.transform.Rotate (new Vector3(0,0,-2.0f * amount * Time.deltaTime));

		//dispose if bird is too far
		if (Bird.xPosition > transform.position.x + 12) {
			//kill
			StopAllCoroutines();
			gameObject.SetActive (false);
		}
	}

	IEnumerator MoveUpDown() {
		while (true) {
			// The object moves at MoveSpeed 0.5 units per second within defaultY ± 2. The first
			// climb takes about 4 seconds, and each later 4-unit sweep takes about 8.
			while (transform.position.y < defaultY + 2) {
				transform.position = new Vector3(transform.position.x, transform.position.y + MoveSpeed * Time.deltaTime , transform.position.z);
				yield return null;
			}
			while (transform.position.y > defaultY - 2) {
				transform.position = new Vector3(transform.position.x, transform.position.y - MoveSpeed * Time.deltaTime , transform.position.z);
				yield return null;
			}
		}

	}

}
