/*
 * Records each platform's local position and rotation in Awake. When an object tagged "floor"
 * enters this trigger, it moves that object forward along x by PlatformLoopSize. Reset puts every
 * platform back to its recorded transform. The static current field holds the last instance whose
 * Awake ran.
 */
using UnityEngine;

public class BackgroundLooper : MonoBehaviour {

	//singleton class
	public static BackgroundLooper current;
	public GameObject[] platforms;

	private Vector3[] platformPositions;
	private Quaternion[] platformRotations;

	public float PlatformLoopSize;

	void Awake () {
		current = this;
		platformPositions = new Vector3[platforms.Length];
		platformRotations = new Quaternion[platforms.Length];

		//store default platform positions
		for (int i = 0; i < platforms.Length; i++) {
			platformPositions [i] = platforms [i].transform.localPosition;
		}

		//store default platform rotation
		for (int i = 0; i < platforms.Length; i++) {
			platformRotations [i] = platforms [i].transform.localRotation;
		}

	}

	//streching platform when goes off screen
	void OnTriggerEnter2D (Collider2D collider) {
		if (collider.gameObject.tag == "floor") {
			Vector3 pos = collider.gameObject.transform.position;
			// Moves the floor ahead by one loop length, so x 5 with PlatformLoopSize 40 becomes
			// 45. This shift uses the world position, while Reset restores local positions.
			pos.x += PlatformLoopSize;
			collider.gameObject.transform.position = pos;
		}
	}
	

	public void Reset () {
		//default platform positions
		for (int i = 0; i < platforms.Length; i++) {
			platforms [i].transform.localPosition = platformPositions [i];
		}

		//default rotations
		for (int i = 0; i < platforms.Length; i++) {
			platforms [i].transform.localRotation = platformRotations [i];
		}
	}

}
