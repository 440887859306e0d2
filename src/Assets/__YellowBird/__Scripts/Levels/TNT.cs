/*
 * Records the local transforms of the explosion bits, basket bits and coconuts in Awake. Every
 * OnEnable calls SetXPosition, which restores those transforms, makes the pieces kinematic, shows
 * the intact TNT and basket, and starts Explode. Explode waits until Bird.xPosition is within
 * dropDelay units, then swaps in the exploded and broken objects. It frees every piece to physics,
 * pushes the explosion bits upward, shows the dust, and plays the sound. It deactivates the object
 * once Bird is 8 units past. OnDisable stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TNT : MonoBehaviour {

	public GameObject TNTRef;
	public AudioClip ExplosionSound;
	public GameObject ExplodedRef;

	public GameObject[] ExplodeBits;
	private Vector3[] ExplodeBitsPosition;
	private Quaternion[] ExplodeBitsRotation;

	public GameObject[] CoconutRefs;
	private Vector3[] CoconutsPosition;
	private Quaternion[] CoconutsRotation;

	public GameObject BasketRef;
	public GameObject BrokenBasket;
	public GameObject[] Basketbits;
	private Vector3[] BasketBitsPosition;
	private Quaternion[] BasketBitsRotation;

	public GameObject[] DustEffects;

	//store default positions and rotations
	void Awake () {
		//default states
		//get positions and rotation of ExplodeBits
		ExplodeBitsPosition = new Vector3[ExplodeBits.Length];
		ExplodeBitsRotation = new Quaternion[ExplodeBits.Length];
		for (int i = 0; i < ExplodeBits.Length; i++) {
			ExplodeBitsPosition[i] = ExplodeBits[i].transform.localPosition;
			ExplodeBitsRotation[i] = ExplodeBits[i].transform.localRotation;
		}

		//basket bits
		BasketBitsPosition = new Vector3[Basketbits.Length];
		BasketBitsRotation = new Quaternion[Basketbits.Length];
		for (int i = 0; i < Basketbits.Length; i++) {
			BasketBitsPosition[i] = Basketbits[i].transform.localPosition;
			BasketBitsRotation[i] = Basketbits[i].transform.localRotation;
		}

		//coconuts
		CoconutsPosition = new Vector3[CoconutRefs.Length];
		CoconutsRotation = new Quaternion[CoconutRefs.Length];
		for (int i = 0; i < CoconutRefs.Length; i++) {
			CoconutsPosition[i] = CoconutRefs[i].transform.localPosition;
			CoconutsRotation[i] = CoconutRefs[i].transform.localRotation;
		}
	}

	void OnEnable () {
		StopAllCoroutines();
		// Passing the current x keeps the position, so enabling only resets state. With dropDelay
		// 2, TNT at x 50 blows when Bird.xPosition reaches 48.
		SetXPosition(transform.position.x, 2.0f);
	}

	void OnDisable () {
		StopAllCoroutines();
	}

	void SetXPosition(float x, float dropDelay) {
		//show TNT default
		TNTRef.SetActive (true);

		//hide exploded TNT
		ExplodedRef.SetActive (false);
		for (int i = 0; i < ExplodeBits.Length; i++) {
			// Kinematic bodies ignore forces and gravity, so restored pieces stay in place until
			// Explode releases them.
			ExplodeBits[i].rigidbody2D.isKinematic = true;
			ExplodeBits[i].transform.localPosition = ExplodeBitsPosition[i];
			ExplodeBits[i].transform.localRotation = ExplodeBitsRotation[i];
		}

		//show "full" basket
		BrokenBasket.SetActive (false);
		for (int i = 0; i < Basketbits.Length; i++) {
			Basketbits[i].rigidbody2D.isKinematic = true;
			Basketbits[i].transform.localPosition = BasketBitsPosition[i];
			Basketbits[i].transform.localRotation = BasketBitsRotation[i];
		}
		BasketRef.SetActive (true);

		//rotator positions to default
		for (int i = 0; i < CoconutRefs.Length; i++) {
			CoconutRefs[i].rigidbody2D.isKinematic = true;
			CoconutRefs[i].transform.localPosition = CoconutsPosition[i];
			CoconutRefs[i].transform.localRotation = CoconutsRotation[i];
		}

		transform.position = new Vector3 (x, transform.position.y, transform.position.z);


		//reset tasks
		StartCoroutine (Explode(dropDelay));

	}

	IEnumerator Explode (float dropDelay) {
		while (Bird.xPosition < transform.position.x - dropDelay) {
			yield return null;
		}
		TNTRef.SetActive (false);
		BasketRef.SetActive (false);

		ExplodedRef.SetActive (true);
		BrokenBasket.SetActive (true);

		//activate Coconuts
		for (int i = 0; i < CoconutRefs.Length; i++) {
			CoconutRefs[i].rigidbody2D.isKinematic = false;
		}

	
		//activate Basket bits
		for (int i = 0; i < Basketbits.Length; i++) {
			Basketbits[i].rigidbody2D.isKinematic = false;
		}

		//activate ExplodeBits
		for (int i = 0; i < ExplodeBits.Length; i++) {
			ExplodeBits[i].rigidbody2D.isKinematic = false;
			// Each freed bit gets a single upward push of 1300 with the default force mode, and
			// gravity then takes over.
			ExplodeBits[i].rigidbody2D.AddForce(new Vector2(0, 1300));
		}
	

		//show dust effects
		for (int i = 0; i < DustEffects.Length; i++) {
			DustEffects[i].SetActive(true);
		}

		// The explosion sound is played through GameManager's instance rather than an AudioSource
		// on this object.
		GameManager.getInstance().PlaySound (ExplosionSound);

		while (Bird.xPosition < transform.position.x + 8) {
			yield return null;
		}

		gameObject.SetActive (false);

		yield return null;
	}
}
