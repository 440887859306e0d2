/*
 * Records the local transforms of Wood and Coconut in Awake. Each OnEnable restores them, makes
 * both bodies kinematic, zeroes their velocities, and restarts Swing. Swing waits until
 * Bird.xPosition is within 10 units of the seesaw and then hands both bodies to physics. When Bird
 * is 8 units past, it freezes them again and deactivates the object. Hide moves the whole object
 * far below and restores the local positions but not the rotations. getInstance returns the last
 * instance whose Awake ran.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SeeSaw : MonoBehaviour {
	public GameObject Wood;
	public GameObject Coconut;

	//store default positions and rotations
	Vector3 WoodPos;
	Quaternion WoodRotation;
	Vector3 CoconutPos;
	Quaternion CoconutRotation;

	void Awake() {
		instance = this;
		//default positions
		WoodPos = Wood.transform.localPosition;
		CoconutPos = Coconut.transform.localPosition;

		//default rotations
		WoodRotation = Wood.transform.localRotation;
		CoconutRotation = Coconut.transform.localRotation;
	}


	//move out of screen
	public void Hide () {
		transform.position = new Vector3 (0, -100, 0);
		Wood.rigidbody2D.isKinematic = true;
		Coconut.rigidbody2D.isKinematic = true;

		//rotator positions to default
		Wood.transform.localPosition = WoodPos;
		Coconut.transform.localPosition = CoconutPos;
	}

	void OnEnable () {
		//default start state
		Wood.rigidbody2D.isKinematic = true;
		Coconut.rigidbody2D.isKinematic = true;

		//rotator positions to default
		Wood.transform.localPosition = WoodPos;
		Coconut.transform.localPosition = CoconutPos;
		Wood.transform.localRotation = WoodRotation;
		Coconut.transform.localRotation = CoconutRotation;

		//stop swinging, reset physics
		Coconut.rigidbody2D.velocity = Vector2.zero;
		Coconut.rigidbody2D.angularVelocity = 0;
		Wood.rigidbody2D.velocity = Vector2.zero;
		Wood.rigidbody2D.angularVelocity = 0;



		//reset tasks
		StopAllCoroutines();
		StartCoroutine (Swing());
	}

	IEnumerator Swing () {
		// With the seesaw at x 30, physics starts when Bird.xPosition reaches 20 and stops at 38.
		while (Bird.xPosition < transform.position.x - 10) {
			yield return null;
		}
		Wood.rigidbody2D.isKinematic = false;
		Coconut.rigidbody2D.isKinematic = false;
		while (Bird.xPosition < transform.position.x + 8) {
			yield return null;
		}
		Wood.rigidbody2D.isKinematic = true;
		Coconut.rigidbody2D.isKinematic = true;
		gameObject.SetActive (false);

		yield return null;
	}

	//singleton class
	private static SeeSaw instance = null;
	public static SeeSaw getInstance() {
		return instance;
	}
}
